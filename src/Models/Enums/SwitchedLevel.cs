/*
 * Switched levels; Unknown is 0, On is 1 and Off is 2.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum SwitchedLevel
    {
        Unknown = 0,
        On,
        Off,
    }
}
