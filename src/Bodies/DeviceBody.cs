using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// DeviceBody device
    /// </summary>
    public class DeviceBody : ILeapBody
    {
        /// <summary>
        /// Computed once on the first read of Ids; a later change to DeviceStatus.href is not
        /// picked up.
        /// </summary>
        private List<uint>? _ids;

        /// <summary>
        /// DeviceBody constructor
        /// </summary>
        public DeviceBody()
        {
            DeviceStatus = new();
        }

        /// <summary>
        /// Returns Device Ids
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
                // Needs a slash after the id, as in "/device/5/status"; "/device/5" or a missing
                // href gives an empty list.
                var deviceMatch = Regex.Match(DeviceStatus.href ?? "", @"\/(?<id>[0-9]+)\/");
                if (deviceMatch.Success)
                {
                    try
                    {
                        // An id that overflows uint is dropped silently.
                        _ids.Add(uint.Parse(deviceMatch.Groups["id"].Value));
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
        public DeviceStatus DeviceStatus { get; set; }
    }
}
