/*
 * Request body for white-tuned zones with an optional fade time, level and white tuning level. Any
 * property left null is left out of the serialized JSON.
 */
using BradeMex.NET.Models.SubClasses;
using Newtonsoft.Json;

namespace BradeMex.NET.Bodies;

public class WhiteTuningLevelParameters
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? FadeTime { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public ushort? Level { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public WhiteTuningLevel? WhiteTuningLevel { get; set; }
}
