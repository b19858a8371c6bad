/*
 * Area modes; Unknown is 0, so an unset field reads Unknown.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum AreaMode
    {
        Unknown = 0,
        DimLevel,
        Switched
    }
}
