using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace BradeMex.NET.Bodies
{
    /// <summary>
    /// AreaBody housing AreaStatus reponses
    /// </summary>
    public class AreaBody : ILeapBody
    {
        /// <summary>
        /// Filled on the first read of Ids and kept, so later changes to AreaStatus.href are not
        /// reflected in the returned list.
        /// </summary>
        private List<uint>? _ids;

        /// <summary>
        /// AreaBody Constructor
        /// </summary>
        public AreaBody()
        {
            // Created here so Ids can read AreaStatus.href without a null check on AreaStatus
            // itself.
            AreaStatus = new();
        }

        /// <summary>
        /// Returns Ids
        /// </summary>
        [JsonIgnore]
        public List<uint> Ids
        {
            get
            {
                // The same list instance is handed out on every read, so a caller that edits it
                // changes what later reads see.
                if (_ids != null)
                {
                    return _ids;
                }

                _ids = new List<uint>();
                // The id must sit between two slashes, so "/area/2/status" yields 2 while a bare
                // "/area/2" or a missing href does not match and leaves the list empty.
                var areaMatch = Regex.Match(AreaStatus.href ?? "", @"\/(?<id>[0-9]+)\/");
                if (areaMatch.Success)
                {
                    try
                    {
                        // A digit run too long for uint throws OverflowException here; it is
                        // swallowed and no id is added.
                        _ids.Add(uint.Parse(areaMatch.Groups["id"].Value));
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
        /// AreaStatus
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public AreaStatus AreaStatus { get; set; }
    }

    /// <summary>
    /// Area Body housing a single AreaDefinition
    /// </summary>
    public class OneAreaDefinitionBody : ILeapBody
    {
        /// <summary>
        /// Returns Area Id
        /// </summary>
        public List<uint> Ids => Area?.Href == null ? new() : new() { (uint)Area.Id };

        /// <summary>
        /// Area housing AreaDefinition
        /// </summary>
        public AreaDefinition? Area { get; set; }
    }

    /// <summary>
    /// Area Definition Class
    /// </summary>
    public class AreaDefinition
    {
        /// <summary>
        /// href (i.e. "/area/2")
        /// </summary>
        [JsonProperty(PropertyName = "href")]
        public string? Href { get; set; }

        /// <summary>
        /// Returns Area Id
        /// </summary>
        public int Id => int.Parse(Href!.Split("/").Last());

        /// <summary>
        /// Name of Area
        /// </summary>
        public string? Name { get; set; }
    }
}
