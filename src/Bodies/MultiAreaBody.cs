using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// MultiAreaBody housing multiple AreaStatus
    /// </summary>
    public class MultiAreaBody : ILeapBody
    {
        /// <summary>
        /// Built once on the first read; areas added to or changed in AreaStatuses later are not
        /// reflected.
        /// </summary>
        private List<uint>? _ids;

        /// <summary>
        /// MultiAreaBody construtor
        /// </summary>
        public MultiAreaBody()
        {
            // Starts empty so Ids yields an empty list when no statuses arrive; a JSON null would
            // make the loop throw.
            AreaStatuses = new List<AreaStatus>();
        }

        /// <summary>
        /// Returns all Area Ids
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
                foreach (var areaStatus in AreaStatuses)
                {
                    // Ids appear in list order, one per matching href; an href without a slash
                    // after the id, or none at all, adds nothing.
                    var areaMatch = Regex.Match(areaStatus.href ?? "", @"\/(?<id>[0-9]+)\/");
                    if (areaMatch.Success)
                    {
                        try
                        {
                            // An overflowing id is skipped while the remaining statuses are still
                            // read.
                            _ids.Add(uint.Parse(areaMatch.Groups["id"].Value));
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
        /// List of Area Statuses
        /// </summary>
        public List<AreaStatus> AreaStatuses { get; set; }
    }
}
