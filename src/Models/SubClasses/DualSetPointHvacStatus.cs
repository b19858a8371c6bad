/*
 * Current state of a two-set-point HVAC: cooling and heating set points, current temperature, fan
 * mode and status, operating mode and active operating statuses. Enums are read and written by
 * name, and null members are skipped on serialization, so a partial update holds only what it
 * carried.
 */
using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Models.SubClasses;

public class DualSetPointHvacStatus
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public SetPoint? CoolingSetPoint { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public SetPoint? CurrentTemperature { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public HvacFanMode? FanMode { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public HvacFanStatus? FanStatus { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public SetPoint? HeatingSetPoint { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(StringEnumConverter))]
    public HvacOperatingMode? OperatingMode { get; set; }

    /// <summary>
    /// A list of statuses whose ActiveOperatingStatus turns membership into a ushort flag.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public HvacOperatingStatuses? OperatingStatuses { get; set; }
}
