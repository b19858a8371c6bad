/*
 * Load shedding status body whose state is read and written as an enum name. The constructor
 * creates an empty SystemLoadShedding so its href can be set without a null check.
 */
using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies;

public class SystemLoadSheddingStatus
{
    [JsonConverter(typeof(StringEnumConverter))]
    public LoadShedState State { get; set; }

    public SystemLoadSheddingStatus()
    {
        SystemLoadShedding = new SystemLoadShedding();
        
    }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public SystemLoadShedding SystemLoadShedding { get; set; }
}
