using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// EmergencyBody class
    /// </summary>
    public class EmergencyBody : ILeapBody
    {
        /// <summary>
        /// Cached on the first read of Ids; later edits to EmergencyStatus.href do not change it.
        /// </summary>
        private List<uint>? _ids;

        /// <summary>
        /// Contructor
        /// </summary>
        public EmergencyBody()
        {
            EmergencyStatus = new();
        }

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
                // Matches only an id followed by another slash, e.g. "/emergency/12/status" gives
                // 12; "/emergency/12" or a missing href gives no id.
                var emergencyMatch = Regex.Match(EmergencyStatus.href ?? "", @"\/(?<id>[0-9]+)\/");
                if (emergencyMatch.Success)
                {
                    try
                    {
                        // OverflowException for an oversized number is swallowed, leaving the list
                        // empty.
                        _ids.Add(uint.Parse(emergencyMatch.Groups["id"].Value));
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
        /// DeviceStatus class
        /// </summary>
        public EmergencyStatus EmergencyStatus { get; set; }
    }
}
