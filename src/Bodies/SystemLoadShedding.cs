/*
 * Points to a load shedding resource by href, and the href is omitted when null.
 */
using Newtonsoft.Json;

namespace BradeMex.NET.Bodies;

public class SystemLoadShedding
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? href { get; set; }
}
