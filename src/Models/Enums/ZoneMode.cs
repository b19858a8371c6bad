/*
 * Zone modes; Unknown is 0 and DualSetPointHvac is last at 6.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum ZoneMode
    {
        Unknown = 0,
        DimLevel,
        Switched,
        CCO,
        Receptacle,
        SingleSetPointHvac,
        DualSetPointHvac
    }
}
