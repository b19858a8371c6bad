/*
 * Request body for a shade with tilt. Fade time, level and tilt are all optional and each is left
 * out of the JSON when null, so a caller can send tilt alone.
 */
using Newtonsoft.Json;

namespace BradeMex.NET.Bodies;

public class ShadeWithTiltLevelParameters
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? FadeTime { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float? Level { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public float? Tilt { get; set; }
}
