/*
 * Receptacle levels; Off is 0 and so is the default value.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum ReceptacleLevel
    {
        Off = 0,
        On
    }
}
