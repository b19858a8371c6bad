using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// Area status
    /// </summary>
    public class AreaStatus : ZoneStatus
    {
        /// <summary>
        /// CurrentScene
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public CurrentScene? CurrentScene { get; set; }

        /// <summary>
        /// InstantaneousMaxPower
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ushort? InstantaneousMaxPower { get; set; }

        /// <summary>
        /// InstantaneousPower
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ushort? InstantaneousPower { get; set; }

        /// <summary>
        /// OccupancyStatus
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public OccupiedStateTypes? OccupancyStatus { get; set; }

        /// <summary>
        /// Returns the Current Scene href
        /// </summary>
        /// <returns>currentScene href string</returns>
        public string? GetCurrentSceneHref()
        {
            // Null when no CurrentScene was received, because the property is optional in the
            // JSON.
            return CurrentScene?.href;
        }

        /// <summary>
        /// Returns this ZoneStatus
        /// </summary>
        /// <returns>this ZoneStatus</returns>
        public ZoneStatus GetZoneStatus()
        {
            // Returns this same object, not a copy, so edits through the result change the area
            // status too.
            return this;
        }
    }
}
