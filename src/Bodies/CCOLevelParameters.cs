using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// CCOLevelParameters class housing CCOLevel
    /// </summary>
    public class CCOLevelParameters
    {
        /// <summary>
        /// Enum ContactClosureOutout SUbscription
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public CCOLevel CCOLevel { get; set; }
    }
}
