/*
 * Occupancy states; Unknown is 0, Occupied is 1 and Unoccupied is 2.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum OccupiedStateTypes
    {
        Unknown = 0,
        Occupied,
        Unoccupied
    }
}
