using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using BradeMex.NET.Models.Enums;

namespace BradeMex.NET.Models.SubClasses
{
    /// <summary>
    /// Class housing Auto Vibrancy and Vibrancy states
    /// </summary>
    public class VibrancyStatus
    {
        /// <summary>
        /// Enum AutoVibrancy (Enabled/Disabled)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public EnabledTypes? AutoVibrancy { get; set; }

        /// <summary>
        /// u16
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ushort? Vibrancy { get; set; }
    }
}
