using BradeMex.NET.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// OccupancySensorBody 
    /// </summary>
    public class OccupancySensorBody : ILeapBody
    {
        /// <summary>
        /// Cached on the first read of Ids; a later change to the sensor href is not seen.
        /// </summary>
        private List<uint>? _ids;

        /// <summary>
        /// Returns Ids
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
                // The id must be followed by a slash, e.g. "/occupancysensor/3/status" gives 3; a
                // bare path, a missing status or a missing href gives an empty list.
                var occupancyMatch = Regex.Match(OccupancySensorStatus?.href ?? "", @"\/(?<id>[0-9]+)\/");
                if (occupancyMatch.Success)
                {
                    try
                    {
                        // An id too large for uint is swallowed, leaving the list empty.
                        _ids.Add(uint.Parse(occupancyMatch.Groups["id"].Value));
                    }
                    catch
                    {
                        // Do Nothing
                    }
                }

                return _ids;
            }
        }

        /// <summary>
        /// OccupancySensorStatus
        /// </summary>
        public OccupancySensorStatus OccupancySensorStatus { get; set; }
    }

    /// <summary>
    /// OccupancySensorStatus class
    /// </summary>
    public class OccupancySensorStatus
    {
        /// <summary>
        /// href
        /// </summary>
        public string? href { get; set; }

        /// <summary>
        /// OccupancyStatus
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public OccupiedStateTypes OccupancyStatus { get; set; }
    }
}
