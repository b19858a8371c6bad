/*
 * Shade level request body whose fade time starts as "00:00:00" and is omitted only when set to
 * null.
 */
using Newtonsoft.Json;

namespace BradeMex.NET.Bodies;

public class ShadeLevelParameters
{
    public float Level { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string FadeTime { get; set; } = "00:00:00";
}
