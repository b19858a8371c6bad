using Newtonsoft.Json;
using System.Collections.Generic;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// Leap Api Message class
    /// </summary>
    public class ExceptionBody : ILeapBody
    {
        /// <summary>
        /// Nothing
        /// </summary>
        [JsonIgnore]
        public List<uint> Ids => new();

        /// <summary>
        /// Message string
        /// </summary>
        public string? Message { get; set; }
    }
}
