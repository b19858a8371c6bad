/*
 * Request body that sets a switched level, serialized by enum name rather than numeric value.
 */
using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies;

public class SwitchedLevelParameters
{
    [JsonConverter(typeof(StringEnumConverter))]
    public SwitchedLevel SwitchedLevel { get; set; }
}
