/*
 * Fan speeds rising from Off (0) to High (4).
 */
namespace BradeMex.NET.Models.Enums
{
    public enum FanSpeedTypes
    {
        Off = 0,
        Low,
        Medium,
        MediumHigh,
        High
    }
}
