/*
 * Control types that Newtonsoft writes as member names; Dimmed is 0, so an unset value reads
 * Dimmed rather than an unknown marker.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Models.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ControlType
    {
        Dimmed = 0,
        Switched,
        SpectrumTune,
        WhiteTune,
        Shade,
        ShadeWithTilt,
        ShadeWithTiltWhenClosed,
        Receptacle,
        CCO,
        FanSpeed,
        Tilt,
        OpenCloseStop,
        SingleSetPointHVAC,
        DualSetPointHVAC
    }
}
