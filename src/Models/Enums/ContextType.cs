/*
 * Context types; the zero member, spelled Uknown, is the default.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum ContextType
    {
        Uknown = 0,
        Application
    }
}
