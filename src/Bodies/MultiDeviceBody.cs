using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// MultiDevice device
    /// </summary>
    public class MultiDeviceBody : ILeapBody
    {
        /// <summary>
        /// Built once on the first read; later edits to DeviceStatuses are not reflected.
        /// </summary>
        private List<uint>? _ids;

        /// <summary>
        /// DeviceBody constructor
        /// </summary>
        public MultiDeviceBody()
        {
            // Starts empty so Ids gives an empty list when no devices are sent; a JSON null makes
            // the loop throw.
            DeviceStatuses = new List<DeviceStatus>();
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
                foreach (var deviceStatus in DeviceStatuses)
                {
                    // Only hrefs with a slash after the id add an entry, in list order; a missing
                    // href adds nothing.
                    var deviceMatch = Regex.Match(deviceStatus.href ?? "", @"\/(?<id>[0-9]+)\/");
                    if (deviceMatch.Success)
                    {
                        try
                        {
                            // An overflowing id is skipped and the loop carries on with the next
                            // device.
                            _ids.Add(uint.Parse(deviceMatch.Groups["id"].Value));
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
        /// DeviceStatuses
        /// </summary>
        public List<DeviceStatus> DeviceStatuses { get; set; }
    }
}
