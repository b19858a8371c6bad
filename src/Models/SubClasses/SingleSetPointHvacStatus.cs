/*
 * Current state of a single-set-point HVAC: current temperature, one set point, fan mode and
 * status, operating mode and active operating statuses. Enum members are read and written by name,
 * and null members are left out of the JSON, so a partial status update deserializes with only the
 * fields it carries.
 */
using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Models.SubClasses;

public class SingleSetPointHvacStatus
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public SetPoint? CurrentTemperature { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(StringEnumConverter))]
    public HvacFanMode? FanMode { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public HvacFanStatus? FanStatus { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(StringEnumConverter))]
    public HvacOperatingMode? OperatingMode { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public HvacOperatingStatuses? OperatingStatuses { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public SetPoint? SetPoint { get; set; }
}

public class TemperatureRange
{
    /// <summary>
    /// Bounds and increment in the scale that holds this range.
    /// </summary>
    public float Max { get; set; }
    public float Min { get; set; }
    public float Step { get; set; }
}
