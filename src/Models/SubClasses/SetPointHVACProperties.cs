/*
 * Capability models for set-point HVAC devices, with helpers that turn capability checks into
 * ushort flags through CrestronConverter.ToCrestronBool. The base class holds eco mode and the
 * supported fan modes, operating modes and temperature scales; the single- and dual-set-point
 * subclasses add their ranges. Temperatures are kept per scale under the JSON keys C and F.
 */
using BradeMex.NET.Helpers;
using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;

namespace BradeMex.NET.Models.SubClasses;

public class SetPointHVACProperties
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public EcoModeProperties? EcoModeProperties { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public List<HvacFanMode>? FanModes { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public List<HvacOperatingMode>? OperatingModes { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public List<TemperatureScales>? TemperatureScales { get; set; }

    /// <summary>
    /// True only when eco properties exist and ActiveState is Active; missing properties give the
    /// false flag.
    /// </summary>
    [JsonIgnore]
    public ushort EcoModeActiveState =>
        CrestronConverter.ToCrestronBool(EcoModeProperties is not null &&
                                         EcoModeProperties.ActiveState == ActiveState.Active);

    /// <summary>
    /// Same pattern as above, testing EnabledState against Enabled.
    /// </summary>
    [JsonIgnore]
    public ushort EcoModeEnabledState =>
        CrestronConverter.ToCrestronBool(EcoModeProperties is not null &&
                                         EcoModeProperties.EnabledState == EnabledTypes.Enabled);

    /// <summary>
    /// When FanModes is null, the converter receives null rather than false; the other two Supports
    /// methods work the same way.
    /// </summary>
    public ushort SupportsFanModes(HvacFanMode fanMode) => CrestronConverter.ToCrestronBool(FanModes?.Contains(fanMode));

    public ushort SupportsOperatingModes(HvacOperatingMode operatingMode) =>
        CrestronConverter.ToCrestronBool(OperatingModes?.Contains(operatingMode));

    public ushort SupportsTemperatureScale(TemperatureScales scale) => CrestronConverter.ToCrestronBool(TemperatureScales?.Contains(scale));
}

public class HSVTuningLevel
{
    public ushort Hue { get; set; }
    public ushort Saturation { get; set; }
}

public class HvacOperatingStatuses : List<HvacOperatingStatus>
{
    /// <summary>
    /// Membership test on this list: a list holding only Heating, asked about Heating, gives the
    /// true flag.
    /// </summary>
    public ushort ActiveOperatingStatus(HvacOperatingStatus operatingStatus) => CrestronConverter.ToCrestronBool(Contains(operatingStatus));
}

public class SetPoint
{
    /// <summary>
    /// Each scale is optional, so a set point may carry only one of them.
    /// </summary>
    [JsonProperty("C", NullValueHandling = NullValueHandling.Ignore)]
    public float? Celsius { get; set; }

    [JsonProperty("F", NullValueHandling = NullValueHandling.Ignore)]
    public float? Fahrenheit { get; set; }
}

public class SetPointRange
{
    [JsonProperty("C", NullValueHandling = NullValueHandling.Ignore)]
    public TemperatureRange? Celsius { get; set; }

    [JsonProperty("F", NullValueHandling = NullValueHandling.Ignore)]
    public TemperatureRange? Fahrenheit { get; set; }
}

public class SingleSetPointHVACProperties : SetPointHVACProperties
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public SetPointRange? SetPointRange { get; set; }
}
