using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// BatteryStatus class
    /// </summary>
    public class BatteryStatus
    {
        /// <summary>
        /// Battery Level State
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public BatteryStateTypes LevelState { get; set; }
    }
}
