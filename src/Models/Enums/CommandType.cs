/*
 * Command types placed in command bodies, as StopCommand does; Unknown is 0, so an unset type
 * reads Unknown.
 */
namespace BradeMex.NET.Models.Enums
{
    public enum CommandType
    {
        Unknown = 0,
        Raise,
        Lower,
        /// <summary>
        /// Values count up implicitly, so Stop is 3, and inserting a member earlier would shift it.
        /// </summary>
        Stop,
        RaiseTilt,
        LowerTilt,
        StopTilt,
        GoToSwitchedLevel,
        GoToDimmedLevel,
        GoToShadeLevel,
        GoToShadeLevelWithTilt,
        GoToSpectrumTuningLevel,
        GoToReceptacleLevel,
        GoToCCOLevel,
        GoToFanSpeed,
        Activate,
        GoToGroupLightingLevel,
        GoToScene,
        GoToShadeLevelWithTiltWhenClosed,
        GoToWhiteTuningLevel
    }
}
