using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// Hvac Zone Body class
    /// </summary>
    public class HvacZoneDefinitionBody : ILeapBody
    {
        /// <summary>
        /// Cached on the first read of Ids; changing Zone.href afterwards has no effect on it.
        /// </summary>
        private List<uint>? _ids;

        /// <summary>
        /// Hvac Zone Body Constructor
        /// </summary>
        public HvacZoneDefinitionBody()
        {
            Zone = new();
        }

        /// <summary>
        /// Ids (from actual zone id)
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
                // Unlike the other bodies, no trailing slash is needed: "/zone/5" gives 5, and
                // only the first digit run after a slash is taken. A missing href gives no id.
                var match = Regex.Match(Zone.href ?? "", @"\/(?<id>[0-9]+)");
                if (match.Success)
                {
                    try
                    {
                        // A number too large for uint is dropped without error.
                        _ids.Add(uint.Parse(match.Groups["id"].Value));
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
        /// HVAC Zone class
        /// </summary>
        public HvacZoneDefinition Zone { get; set; }
    }
}
