using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// Emergency Status class
    /// </summary>
    public class EmergencyStatus
    {
        /// <summary>
        /// EmergencyStatus constructor
        /// </summary>
        public EmergencyStatus()
        {
            // Created so a default status always has an Emergency object to fill in.
            Emergency = new();
            // Starts as Inactive, so a new status sent without a change reports Inactive rather
            // than leaving the field out.
            ActiveState = EmergencyStateTypes.Inactive;
        }

        /// <summary>
        /// ActiveState (Normal/Active/Inactive)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public EmergencyStateTypes? ActiveState { get; set; }

        /// <summary>
        /// Emergency class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Emergency Emergency { get; set; }

        /// <summary>
        /// href
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? href { get; set; }
    }
}
