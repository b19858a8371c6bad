/*
 * Availability values from Unknown (0) through Available (3), counting up implicitly.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum AvailabilityTypes
    {
        Unknown = 0,
        Unavailable,
        Mixed,
        Available
    }
}
