/*
 * Emergency states; Inactive is 0 and so is the default value.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum EmergencyStateTypes
    {
        Inactive = 0,
        Active
    }
}
