using Newtonsoft.Json;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// GoToSceneParameters class housing CurrentScene
    /// </summary>
    public class GoToSceneParameters
    {
        /// <summary>
        /// CurrentScene class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public CurrentScene? CurrentScene { get; set; }

    }
}
