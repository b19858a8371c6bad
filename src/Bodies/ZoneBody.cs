/*
 * Single zone status message body whose Ids property pulls the numeric zone id out of the status
 * href.
 */
using BradeMex.NET.Helpers;
using Newtonsoft.Json;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    public class ZoneBody: ILeapBody
    {

        [JsonIgnore]
        public List<uint> Ids
        {
            get
            {
                // The list is built on the first read and then reused, so a later change to
                // ZoneStatus.href is not picked up.
                if (_ids != null) return _ids;
                _ids = new List<uint>();
                // Takes the first run of digits that sits between two slashes: "/zone/12/status"
                // gives 12, but "/zone/12" with no following slash gives no id.
                var m = Regex.Match(ZoneStatus.href ?? "", @"\/(?<id>[0-9]+)\/");
                if (m.Success)
                {
                    try
                    {
                        // Digits beyond the uint range make Parse throw, and the exception is
                        // swallowed, leaving the list empty.
                        _ids.Add(uint.Parse(m.Groups["id"].Value));
                    }
                    catch
                    {
                    }
                }
                return _ids;
            }
        }

        private List<uint> _ids;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public ZoneStatus ZoneStatus { get; set; }

        public ZoneBody()
        {
            ZoneStatus = new ZoneStatus();
        }
    }
}
