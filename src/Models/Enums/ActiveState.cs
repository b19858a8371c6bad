/*
 * Three-valued active flag that Newtonsoft writes and reads as member names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Models.Enums
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ActiveState
    {
        Unknown = 0,
        Active = 1,
        Inactive = 2
    }
}
