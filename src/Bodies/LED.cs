using Newtonsoft.Json;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// LED class
    /// </summary>
    public class LED
    {
        /// <summary>
        /// string (i.e. "/led/1")
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? href { get; set; }
    }
}
