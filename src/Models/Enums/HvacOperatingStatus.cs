/*
 * HVAC operating status values, written as names; HeatLast is 0, so an unset value reads HeatLast,
 * since there is no Unknown member.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Models.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum HvacOperatingStatus
    {
        HeatLast = 0,
        HeatStageOne,
        HeatStageTwo,
        HeatStageThree,
        CoolLast,
        CoolStageOne,
        CoolStageTwo,
        Off,
        EmergencyHeat,
        Dry
    }
}
