/*
 * Zone definition bodies for one zone or for many, with Ids taken from each zone's href.
 */
using BradeMex.NET.Helpers;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using BradeMex.NET.Models.Enums;

namespace BradeMex.NET.Bodies
{
    public class ZoneDefinition
    {
        public ControlType ControlType { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? href { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string? Name { get; set; }
    }
    public class ZoneDefinitionBody : ILeapBody
    {
        public List<uint> Ids
        {
            get
            {
                var ids = new List<uint>();
                
                // Unlike ZoneBody, no slash has to follow the digits, so "/zone/7" gives 7. A null
                // Zone gives an empty list, and the ids are worked out again on every read.
                var match = Regex.Match(Zone?.href ?? "", @"\/(?<id>[0-9]+)");
                if (match.Success)
                {
                    try
                    {
                        // A value too large for uint throws here and is ignored, leaving no id.
                        ids.Add(uint.Parse(match.Groups["id"].Value));
                    }
                    catch
                    {
                    }
                }
                
                return ids;
            }
        }

        public ZoneDefinition Zone { get; set; }
    }

    public class MultiZoneDefinitionBody : ILeapBody
    {
        /// <summary>
        /// Wraps each zone in a temporary ZoneDefinitionBody to reuse its parsing and concatenates
        /// the ids in array order. Zones with no parsable id add nothing.
        /// </summary>
        public List<uint> Ids => Zones.SelectMany(zone => new ZoneDefinitionBody { Zone = zone }.Ids).ToList();
        public ZoneDefinition[] Zones { get; set; } = [];
    }
}
