using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// LEDBody LED
    /// </summary>
    public class LEDBody : ILeapBody
    {
        /// <summary>
        /// Cached on the first read; later changes to LEDStatus.href are not seen by Ids.
        /// </summary>
        private List<uint>? _ids;

        /// <summary>
        /// LEDBody constructor
        /// </summary>
        public LEDBody()
        {
            LEDStatus = new();
        }

        /// <summary>
        /// Returns LED Ids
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
                // The id must be followed by a slash, e.g. "/led/1/status" gives 1, while "/led/1"
                // or a missing href gives an empty list.
                var ledMatch = Regex.Match(LEDStatus.href ?? "", @"\/(?<id>[0-9]+)\/");
                if (ledMatch.Success)
                {
                    try
                    {
                        // Overflowing ids are skipped silently.
                        _ids.Add(uint.Parse(ledMatch.Groups["id"].Value));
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
        /// LEDStatus class
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public LEDStatus LEDStatus { get; set; }
    }
}
