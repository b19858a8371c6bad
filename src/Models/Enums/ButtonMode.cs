/*
 * Button modes; Auto is 0 and so is the value of any unset field.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum ButtonMode
    {
        Auto = 0,
        PressRelease,
        MultiTap
    }
}
