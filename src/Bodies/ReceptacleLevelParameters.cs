/*
 * Request body that sets a receptacle level, written to JSON as the enum's name rather than its
 * number.
 */
using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies;

public class ReceptacleLevelParameters
{
    [JsonConverter(typeof(StringEnumConverter))]
    public ReceptacleLevel ReceptacleLevel { get; set; }
}
