/*
 * Lower-case zone object kinds; zone is 0 and zonetypegroup is 1.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum ZoneObjType
    {
        zone = 0,
        zonetypegroup,
    }
}
