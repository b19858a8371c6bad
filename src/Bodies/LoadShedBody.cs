using Newtonsoft.Json;
using System.Collections.Generic;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// LoadShedBody class
    /// </summary>
    public class LoadShedBody : ILeapBody
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LoadShedBody()
        {
            // Created so a new body can be filled in without a null check on
            // SystemLoadSheddingStatus.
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
