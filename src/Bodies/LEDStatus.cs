using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// LED Status
    /// </summary>
    public class LEDStatus
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LEDStatus()
        {
            // Created so a new status always has an LED object whose href can be set.
            LED = new();
        }

        /// <summary>
        /// href
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? href { get; set; }

        /// <summary>
        /// LED class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public LED LED { get; set; }

        /// <summary>
        /// LEDState
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public LEDState State { get; set; }
    }
}
