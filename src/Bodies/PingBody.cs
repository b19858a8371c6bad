using Newtonsoft.Json;
using System.Collections.Generic;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// PingPongBody class
    /// </summary>
    public class PingBody : ILeapBody
    {
        /// <summary>
        /// PingPongBody 
        /// </summary>
        [JsonIgnore]
        public List<uint> Ids => new();

        /// <summary>
        /// Ping Response
        /// </summary>
        public PingResponse PingResponse { get; set; }
    }
}
