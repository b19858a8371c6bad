/*
 * Client setting update body that wraps a VersionBody created on construction. Ids returns a new
 * empty list on every read, so this body reports no ids. The major version is a plain int and is
 * always written, while minor version and href are dropped when null.
 */
using Newtonsoft.Json;

namespace BradeMex.NET.Bodies;

public class VersionBody
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int ClientMajorVersion { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int? ClientMinorVersion { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? href { get; set; }
}

public class VersionUpdateBody: ILeapBody
{
    [JsonIgnore]
    public List<uint> Ids => [];

    public VersionUpdateBody()
    {
        ClientSetting = new VersionBody();
    }

    public VersionBody ClientSetting { get; set; }
}
