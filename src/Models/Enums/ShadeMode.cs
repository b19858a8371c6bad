/*
 * Shade modes; Unknown is 0, followed by Lift through LiftAndTiltWhenClosed.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum ShadeMode
    {
        Unknown = 0,
        Lift,
        LiftAndTilt,
        LiftAndTiltWhenClosed
    }
}
