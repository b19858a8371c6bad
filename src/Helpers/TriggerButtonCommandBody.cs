/*
 * Body for a button trigger command; the command type is serialized as the enum member's name.
 */
using System.Collections.Generic;
using BradeMex.NET.Bodies;
using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Helpers;

public class TriggerButtonCommandBody : ILeapBody
{
    [JsonIgnore]
    public List<uint> Ids => new();
    public TriggerButtonCommandSubBody Command { get; set; }
}

public class TriggerButtonCommandSubBody
{
    [JsonConverter(typeof(StringEnumConverter))]
    public ButtonEventState CommandType { get; set; }
}
