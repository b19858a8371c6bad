using BradeMex.NET.Models.SubClasses;
using Newtonsoft.Json;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// HvacZoneDefinition Body
    /// </summary>
    public class HvacZoneDefinition : ZoneDefinition
    {
        /// <summary>
        /// DualSetPointHVACProperties class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DualSetPointHVACProperties? DualSetPointHVACProperties { get; set; }

        /// <summary>
        /// SingleSetPointHVACProperties class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public SingleSetPointHVACProperties? SingleSetPointHVACProperties { get; set; }
    }
}
