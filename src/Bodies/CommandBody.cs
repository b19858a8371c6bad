using Newtonsoft.Json;
using System.Collections.Generic;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// CommandBody class
    /// </summary>
    public class CommandBody : ILeapBody
    {
        /// <summary>
        /// CommandBody constructor
        /// </summary>
        public CommandBody() => Command = new();

        /// <summary>
        /// button passed as http://x.x.x.x:xx/virtualbutton/x
        /// </summary>
        /// <returns></returns>
        [JsonIgnore]
        public List<uint> Ids => new();

        /// <summary>
        /// LeapCommand class
        /// </summary>
        public LeapCommand Command { get; set; }
    }
}
