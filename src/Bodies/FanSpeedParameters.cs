using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// Speed class
    /// </summary>
    public class FanSpeedParameters
    {
        /// <summary>
        /// Enum FanSpeed (Low/Medium/High/TempLow/TempMedium/TempHigh)
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public FanSpeedTypes FanSpeed { get; set; }
    }
}
