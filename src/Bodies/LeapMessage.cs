using BradeMex.NET.Models;
using Newtonsoft.Json;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// Leap API Message housing a plethora of responses
    /// </summary>
    /// <typeparam name="T">ILeapBody</typeparam>
    public class LeapMessage<T> : LeapBaseMessage where T : ILeapBody
    {
        /// <summary>
        /// Leap Message constructor
        /// </summary>
        public LeapMessage()
        {
            // The default! suppresses the nullable warning; Body stays null until set or filled by
            // deserialisation, so callers must not assume it is present.
            Body = default!;
        }

        /// <summary>
        /// Body (generic)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public T Body { get; set; }
    }
}
