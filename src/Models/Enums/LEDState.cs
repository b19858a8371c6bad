/*
 * LED states used by UpdateLedStateCommand; Unknown is 0 and On is 1.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum LEDState
    {
        Unknown = 0,
        On,
        Off,
        NormalFlash,
        RapidFlash
    }
}
