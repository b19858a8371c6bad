using Newtonsoft.Json;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// CurrentScene class
    /// </summary>
    public class CurrentScene
    {
        /// <summary>
        /// string (i.e. "/scene/7")
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? href { get; set; }
    }
}
