/*
 * Body of a zone type group status message. It reuses ZoneStatus for its payload and takes the
 * group id from that status's href.
 */
using BradeMex.NET.Helpers;
using Newtonsoft.Json;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    public class ZoneTypeGroupBody: ILeapBody
    {
        [JsonIgnore]
        public List<uint> Ids
        {
            get
            {
                // Ids is cached after the first read, so a later change to the href is not
                // reflected.
                if (_ids != null) return _ids;
                
                _ids = new List<uint>();
                // A slash must follow the digits, so "/zonetypegroup/3/status" yields 3 while
                // "/zonetypegroup/3" yields nothing.
                var m = Regex.Match(ZoneTypeGroupStatus.href ?? "", @"\/(?<id>[0-9]+)\/");
                
                if (m.Success)
                {
                    try
                    {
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
        public ZoneStatus ZoneTypeGroupStatus { get; set; }

        public ZoneTypeGroupBody()
        {
            // Created in the constructor so that Ids can read href directly even when the property
            // was never set.
            ZoneTypeGroupStatus = new ZoneStatus();
        }
    }
}
