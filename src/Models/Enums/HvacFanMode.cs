/*
 * HVAC fan modes, written as names by Newtonsoft; Unknown is 0, and Top is last at 8.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Models.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum HvacFanMode
    {
        Unknown = 0,
        Auto,
        On,
        Cycle,
        NoFan,
        High,
        Medium,
        Low,
        Top
    }
}
