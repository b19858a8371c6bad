/*
 * Button event states passed to TriggerButtonCommand; PressAndHold is 0 and so is the default.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum ButtonEventState
    {
        PressAndHold = 0,
        Release,
        PressAndRelease,
        MultiTap
    }
}
