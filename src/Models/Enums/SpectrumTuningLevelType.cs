/*
 * Spectrum tuning level kinds; Unknown is 0 and Vibrancy is last at 4.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum SpectrumTuningLevelType
    {
        Unknown = 0,
        HueAndSaturation,
        WhiteTuning,
        ColorXY,
        Vibrancy
    }
}
