/*
 * Level and tilt request body using whole-number values, where either property is dropped from the
 * JSON when left null.
 */
using Newtonsoft.Json;

namespace BradeMex.NET.Bodies;

public class ShadeWithTiltWhenClosedLevelParameters
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public ushort? Level { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public ushort? Tilt { get; set; }
}
