/*
 * Common envelope of protocol messages: a communique type written as its enum name and a header
 * whose null fields are left out of the JSON. Deserialization of this type goes through
 * LeapMessageJsonConverter.
 */
using BradeMex.NET.Helpers;
using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Models;

[JsonConverter(typeof(LeapMessageJsonConverter))]
public class LeapBaseMessage
{
    [JsonConverter(typeof(StringEnumConverter))]
    public CommuniqueType CommuniqueType { get; set; }

    public LeapHeader Header { get; set; }

    /// <summary>
    /// Any status code beginning with "2" counts as success, so "200 OK" passes; the empty default
    /// code fails.
    /// </summary>
    public bool IsSuccessStatusCode() => Header.StatusCode.StartsWith("2");

    public LeapBaseMessage()
    {
        Header = new LeapHeader();
    }
}

public class LeapDirectives
{
    public bool SuppressMessageBody { get; set; }
}

public class LeapHeader
{
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? ClientTag { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public LeapDirectives? Directives { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(StringEnumConverter))]
    public MessageBodyType? MessageBodyType { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string StatusCode { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? Url { get; set; }

    public LeapHeader()
    {
        // A non-null start lets IsSuccessStatusCode call StartsWith on a message that carries no
        // status.
        StatusCode = string.Empty;
    }
}
