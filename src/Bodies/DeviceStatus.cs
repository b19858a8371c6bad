using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// Device Status class
    /// </summary>
    public class DeviceStatus
    {
        /// <summary>
        /// DeviceStatus constructor
        /// </summary>
        public DeviceStatus()
        {
            // Both are created up front so a message that leaves them out still gives non-null
            // objects to read.
            BatteryStatus = new();
            // NullValueHandling.Ignore on these two also keeps an explicit JSON null from
            // replacing the defaults.
            FailedTransfers = new();
        }

        /// <summary>
        /// Availability
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public AvailabilityTypes? Availability { get; set; }

        /// <summary>
        /// BatteryStatus class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public BatteryStatus BatteryStatus { get; set; }

        /// <summary>
        /// FailedTransfers classs
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Transfers FailedTransfers { get; set; }

        /// <summary>
        /// href
        /// </summary>
        public string? href { get; set; }
    }
}
