using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// MultiZoneBody housing multiple ZoneStatus
    /// </summary>
    public class MultiZoneBody : ILeapBody
    {
        /// <summary>
        /// Built once on the first read; ZoneStatuses edited afterwards are not reflected.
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
                foreach (var zoneStatus in ZoneStatuses)
                {
                    // Needs a slash after the digits; a missing href adds nothing. Ids keep list order.
                    var zoneMatch = Regex.Match(zoneStatus.href ?? "", @"\/(?<id>[0-9]+)\/");
                    if (zoneMatch.Success)
                    {
                        try
                        {
                            // An id too big for uint is dropped silently.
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
        public List<ZoneStatus> ZoneStatuses { get; set; } = new();
    }
}
