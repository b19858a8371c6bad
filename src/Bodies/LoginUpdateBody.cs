using Newtonsoft.Json;
using System.Collections.Generic;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// LoginUpdateBody class
    /// </summary>
    public class LoginUpdateBody : ILeapBody
    {
        /// <summary>
        /// LoginUpdateBody Constructor
        /// </summary>
        public LoginUpdateBody()
        {
            // Created so callers can set the login fields directly on a new body before sending.
            Login = new();
        }

        /// <summary>
        /// Return Ids
        /// </summary>
        [JsonIgnore]
        public List<uint> Ids => new();

        /// <summary>
        /// LoginBody class
        /// </summary>
        public LoginBody Login { get; set; }
    }
}
