using Newtonsoft.Json;
using System.Linq;

namespace BradeMex.NET.Models.Bodies
{
    /// <summary>
    /// Area Summary (multiple)
    /// </summary>
    public class AreaSummary
    {
        /// <summary>
        /// href (i.e. "/area/2")
        /// </summary>
        [JsonProperty(PropertyName = "href")]
        public string? Href { get; set; }

        /// <summary>
        /// Returns Area Id
        /// </summary>
        public int Id => int.Parse(Href!.Split('/').Last());

        /// <summary>
        /// isLeaf
        /// </summary>
        public bool IsLeaf { get; set; }

        /// <summary>
        /// Area Name
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// Parent Class
        /// </summary>
        public Parent? Parent { get; set; }

        /// <summary>
        /// u32
        /// </summary>
        public int SortOrder { get; set; }
    }

    /// <summary>
    /// Parent class
    /// </summary>
    public class Parent
    {
        /// <summary>
        /// href (i.e. "/project")
        /// </summary>
        [JsonProperty(PropertyName = "href")]
        public string? Href { get; set; }
    }
}
