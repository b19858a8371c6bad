/*
 * Enabled flag that Newtonsoft writes and reads as member names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Models.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EnabledTypes
    {
        Disabled = 0,
        Enabled
    }
}
