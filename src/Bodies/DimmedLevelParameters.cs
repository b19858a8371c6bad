using Newtonsoft.Json;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// DimmedLevelParameters class housing level and fade time
    /// </summary>
    public class DimmedLevelParameters
    {
        /// <summary>
        /// Support encoded instant: scienctific=0, seconds=(A/30), minutes=(b/30), rate=(c/60.0) per sec
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? FadeTime{ get; set; }
        /// <summary>
        /// u16 (0,65535) level for dimmable zones
        /// </summary>
        public ushort Level { get; set; }
    }
}
