using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// LoginBody class
    /// </summary>
    public class LoginBody
    {
        /// <summary>
        /// ContextType (Anonymous/AnubisUser/OccupancyClient/LATEditor/BelridorProductionTest)
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ContextType ContextType { get; set; }

        /// <summary>
        /// href
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? href { get; set; }

        /// <summary>
        /// login id (sub-processor login username)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? LoginId { get; set; }

        /// <summary>
        /// password (sub processor password)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? Password { get; set; }
    }
}
