using Newtonsoft.Json;
using System.Collections.Generic;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// EmergencyUpdateBody class
    /// </summary>
    public class EmergencyUpdateBody : ILeapBody
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EmergencyUpdateBody()
        {
            // Created so callers can set EmergencyStatus.ActiveState directly on a new body.
            EmergencyStatus = new();
        }

        /// <summary>
        /// Ids
        /// </summary>
        [JsonIgnore]
        public List<uint> Ids => new();

        /// <summary>
        /// EmergencyActiveState
        /// </summary>
        public EmergencyActiveState EmergencyStatus { get; set; }
    }
}
