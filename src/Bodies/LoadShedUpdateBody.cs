using Newtonsoft.Json;
using System.Collections.Generic;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// LoadShedUpdateBody class
    /// </summary>
    public class LoadShedUpdateBody : ILeapBody
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LoadShedUpdateBody()
        {
            // Created so callers can set fields on SystemLoadSheddingStatus straight away before
            // sending the update.
            SystemLoadSheddingStatus = new();
        }

        /// <summary>
        /// Ids
        /// </summary>
        [JsonIgnore]
        public List<uint> Ids => new();

        /// <summary>
        /// SystemLoadSheddingStatus
        /// </summary>
        public SystemLoadSheddingStatus SystemLoadSheddingStatus { get; set; }
    }
}
