/*
 * Status snapshot of one zone, used as the payload of both zone and zone type group messages.
 * Every property is omitted from the JSON when null, and the enum properties are read and written
 * by name. GetId and GetLevel turn the href and the level into ints and return -1 when either is
 * absent.
 */
using System.Text.RegularExpressions;
using BradeMex.NET.Models.SubClasses;
using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BradeMex.NET.Bodies
{
    public class ZoneStatus
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public CCOLevel? CCOLevel { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ColorTuningStatus? ColorTuningStatus { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DualSetPointHvacStatus DualSetPointHvacStatus { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]

        public FanSpeedTypes? FanSpeed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? href { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ushort? Level { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ReceptacleLevel? ReceptacleLevel { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public SingleSetPointHvacStatus SingleSetPointHvacStatus { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public SwitchedLevel? SwitchedLevel { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ushort? Tilt { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ushort? Vibrancy { get; set; }

        public int GetId()
        {
            // Uses the same pattern as ZoneBody.Ids. "/zone/5/status" gives 5, while "/zone/5"
            // gives -1 because a slash must follow the digits.
            var m = Regex.Match(href ?? "", @"\/(?<id>[0-9]+)\/");
            if (m.Success)
            {
                try
                {
                    // Digits beyond int range throw here, are caught, and fall through to -1.
                    return int.Parse(m.Groups["id"].Value);
                }
                catch
                {
                }
            }

            return -1;
        }

        /// <summary>
        /// Level is a ushort, so real levels run from 0 to 65535 and -1 can only mean no level was
        /// reported.
        /// </summary>
        public int GetLevel() => Level ?? -1;
    }
}
