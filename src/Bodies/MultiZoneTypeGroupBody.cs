using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// MultiZoneTypeGroupBody 
    /// </summary>
    public class MultiZoneTypeGroupBody : ILeapBody
    {
        /// <summary>
        /// Built once on the first read; later changes to ZoneTypeGroupStatuses are not reflected.
        /// </summary>
        private List<uint>? _ids;

        /// <summary>
        /// Returns all Zone Ids
        /// </summary>
        [JsonIgnore]
        public List<uint> Ids
        {
            get
            {
                if (_ids != null)
                {
                    return _ids;
                }

                _ids = new List<uint>();
                foreach (var zoneStatus in ZoneTypeGroupStatuses)
                {
                    // Only hrefs with a slash after the id contribute, in list order; a missing
                    // href adds nothing.
                    var zoneMatch = Regex.Match(zoneStatus.href ?? "", @"\/(?<id>[0-9]+)\/");
                    if (zoneMatch.Success)
                    {
                        try
                        {
                            // An overflowing id is skipped quietly.
                            _ids.Add(uint.Parse(zoneMatch.Groups["id"].Value));
                        }
                        catch
                        {
                            // Do Nothing
                        }
                    }
                }

                return _ids;
            }
        }

        /// <summary>
        /// List of Zone Statuses
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<ZoneStatus> ZoneTypeGroupStatuses { get; set; } = new();
    }
}
