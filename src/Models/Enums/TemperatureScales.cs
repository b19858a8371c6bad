/*
 * Temperature scales, written as names by Newtonsoft; Fahrenheit is 0 and so is the default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Models.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TemperatureScales
    {
        Fahrenheit = 0,
        Celsius
    }
}
