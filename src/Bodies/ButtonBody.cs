using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// ButtonBody class
    /// </summary>
    public class ButtonBody : ILeapBody
    {
        /// <summary>
        /// ButtonBody Constructor
        /// </summary>
        public ButtonBody() => Command = new();

        /// <summary>
        /// ButtonBody Constructor with ButtonEventState
        /// </summary>
        /// <param name="Type">ButtonEventState Type</param>
        public ButtonBody(ButtonEventState Type) => Command = new(Type);
        /// <summary>
        /// button passed as http://x.x.x.x:xx/virtualbutton/x
        /// </summary>
        /// <returns></returns>
        [JsonIgnore]
        public List<uint> Ids => new();

        /// <summary>
        /// CommandType class
        /// </summary>
        public ButtonCommandType Command { get; set; }
    }

    /// <summary>
    /// LeapApi Commnd Type Class for ButtonEventState
    /// </summary>
    public class ButtonCommandType
    {
        /// <summary>
        /// Empty Constructor
        /// </summary>
        public ButtonCommandType()
        {

        }

        /// <summary>
        /// Constructor with Button EventState Argument
        /// </summary>
        /// <param name="Type"></param>
        public ButtonCommandType(ButtonEventState Type) => CommandType = Type;

        /// <summary>
        /// ButtonEventState CommandType
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ButtonEventState CommandType { get; set; }
    }

    /// <summary>
    /// ButtonEvent Class
    /// </summary>
    public class ButtonEvent
    {
        /// <summary>
        /// StringEnumConverter makes the event type read and write as its enum name rather than its
        /// number, so the incoming text must match a ButtonEventFeedback member name.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public ButtonEventFeedback EventType { get; set; }
    }

    /// <summary>
    /// Button Status Class for ButtonEvents
    /// </summary>
    public class ButtonStatus
    {
        /// <summary>
        /// ButionEvent class
        /// </summary>
        public ButtonEvent? ButtonEvent { get; set; }
    }

    /// <summary>
    /// ButtonStatusBody class
    /// </summary>
    public class ButtonStatusBody : ILeapBody
    {
        /// <summary>
        /// one button
        /// </summary>
        [JsonIgnore]
        public List<uint> Ids => new();

        /// <summary>
        /// ButtonStatus class
        /// </summary>
        public ButtonStatus? ButtonStatus { get; set; }
    }
}
