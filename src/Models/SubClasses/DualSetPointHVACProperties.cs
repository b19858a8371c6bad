/*
 * Capabilities of a two-set-point HVAC: cooling and heating set-point ranges and a heating/cooling
 * delta, each per temperature scale, added to the shared HVAC properties.
 */
using Newtonsoft.Json;

namespace BradeMex.NET.Models.SubClasses;

public class DualSetPointHVACProperties : SetPointHVACProperties
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public SetPointRange? CoolingSetPointRange { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public SetPointRange? HeatingCoolingDelta { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public SetPointRange? HeatingSetPointRange { get; set; }

}
