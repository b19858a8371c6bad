using BradeMex.NET.Models.SubClasses;
using Newtonsoft.Json;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// GroupLightingLevelParameters class
    /// </summary>
    public class GroupLightingLevelParameters
    {
        /// <summary>
        /// ColorTuningStatus Class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ColorTuningStatus? ColorTuningStatus { get; set; }

        /// <summary>
        /// Support encoded instant: scienctific=0, seconds=(A/30), minutes=(b/30), rate=(c/60.0) per sec
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? FadeTime { get; set; }

        /// <summary>
        /// u16 (0,65535) level for dimmable zones
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ushort? Level { get; set; }

        /// <summary>
        /// VibrancyStatus class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public VibrancyStatus? VibrancyStatus { get; set; }
    }
}
