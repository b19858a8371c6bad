/*
 * Request body for spectrum-tuned zones that combines color tuning status, fade time, level and
 * vibrancy. Every property is nullable and skipped when null, so a message carries only the fields
 * the caller has set.
 */
using BradeMex.NET.Models.SubClasses;
using Newtonsoft.Json;

namespace BradeMex.NET.Bodies;

public class SpectrumTuningLevelParameters
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public ColorTuningStatus? ColorTuningStatus { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? FadeTime { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public ushort? Level { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public ushort? Vibrancy { get; set; }
}
