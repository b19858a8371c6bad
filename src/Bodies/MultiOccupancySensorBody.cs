using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// MultiOccupancySensorBody housing subscribe statuses
    /// </summary>
    public class MultiOccupancySensorBody : ILeapBody
    {
        /// <summary>
        /// Built once on the first read; later changes to the sensor list are ignored by Ids.
        /// </summary>
        private List<uint>? _ids;

        /// <summary>
        /// MultiOccupancySensorBody constructor
        /// </summary>
        public MultiOccupancySensorBody()
        {
            // Starts empty so Ids is an empty list with no sensors; a JSON null would make the
            // loop throw.
            OccupancySensorStatuses = new();
        }

        /// <summary>
        /// Return Ids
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
                // Reads the sensor href directly rather than each entry's own Ids, so the
                // per-entry caches stay unfilled.
                foreach (var occupancyStatus in OccupancySensorStatuses)
                {
                    // An entry that lacks OccupancySensorStatus or its href, or whose href has no
                    // slash after the id, adds nothing.
                    var occupancyMatch = Regex.Match(occupancyStatus.OccupancySensorStatus?.href ?? "", @"\/(?<id>[0-9]+)\/");
                    if (occupancyMatch.Success)
                    {
                        try
                        {
                            // An overflowing id is skipped and the loop continues.
                            _ids.Add(uint.Parse(occupancyMatch.Groups["id"].Value));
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
        /// OccupancySensorStatuses
        /// </summary>
        public List<OccupancySensorBody> OccupancySensorStatuses { get; set; }
    }
}
