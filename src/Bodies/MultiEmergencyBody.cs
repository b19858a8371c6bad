using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// MultiEmergencyBody Emergency status
    /// </summary>
    public class MultiEmergencyBody : ILeapBody
    {
        /// <summary>
        /// Built once on the first read; later changes to EmergencyStatuses are not reflected.
        /// </summary>
        private List<uint>? _ids;

        /// <summary>
        /// MultiEmergencyBody constructor
        /// </summary>
        public MultiEmergencyBody()
        {
            // Starts empty so Ids is an empty list when nothing is sent; a JSON null would make
            // the loop throw.
            EmergencyStatuses = new List<EmergencyStatus>();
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
                foreach (var emergencyStatus in EmergencyStatuses)
                {
                    // Each status contributes at most one id, and only when its href has a slash
                    // after the digits; a missing href adds nothing.
                    var emergencyMatch = Regex.Match(emergencyStatus.href ?? "", @"\/(?<id>[0-9]+)\/");
                    if (emergencyMatch.Success)
                    {
                        try
                        {
                            // An overflowing id is dropped while the other statuses are still
                            // processed.
                            _ids.Add(uint.Parse(emergencyMatch.Groups["id"].Value));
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
        /// DeviceStatus class
        /// </summary>
        public List<EmergencyStatus> EmergencyStatuses { get; set; }
    }
}
