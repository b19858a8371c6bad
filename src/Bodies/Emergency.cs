using Newtonsoft.Json;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// Emergency class
    /// </summary>
    public class Emergency
    {
        /// <summary>
        /// string (i.e. "/emergency/12")
        /// </summary>

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? href { get; set; }
    }
}
