/*
 * Eco mode's active and enabled states, which SetPointHVACProperties turns into ushort flags.
 */
using BradeMex.NET.Models.Enums;

namespace BradeMex.NET.Models.SubClasses;

public class EcoModeProperties
{
    public ActiveState ActiveState { get; set; }
    public EnabledTypes EnabledState { get; set; }
}
