/*
 * Load-shed states; Disabled is 0 and so is the default value.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum LoadShedState
    {
        Disabled = 0,
        Enabled
    }
}
