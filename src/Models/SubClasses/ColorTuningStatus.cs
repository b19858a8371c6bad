/*
 * Color tuning state in up to three forms: HSV, white and XY. A form that is absent stays null and
 * is left out when serialized.
 */
using Newtonsoft.Json;

namespace BradeMex.NET.Models.SubClasses;

public class ColorTuningStatus
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public HSVTuningLevel? HSVTuningLevel { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public WhiteTuningLevel? WhiteTuningLevel { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public XYTuningLevel? XYTuningLevel { get; set; }
}
