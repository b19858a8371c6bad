using Newtonsoft.Json;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// Category information
    /// </summary>
    public class Category
    {
        /// <summary>
        /// String type
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? Type { get; set; }
    }
}
