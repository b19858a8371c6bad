using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// EmergencyActiveState class
    /// </summary>
    public class EmergencyActiveState
    {
        /// <summary>
        /// Emergency ActiveState
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public EmergencyStateTypes ActiveState { get; set; }
    }
}
