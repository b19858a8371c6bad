using BradeMex.NET.Bodies;
using System.Collections.Generic;

namespace BradeMex.NET.Models.Bodies
{
    /// <summary>
    /// Class housing multiple AreaSummaries
    /// </summary>
    public class MultipleAreaSummaryDefinitionBody : ILeapBody
    {
        /// <summary>
        /// Returns Ids of multiple Areas
        /// </summary>
        public List<uint> Ids => AreaSummaries?.Where(summary => summary.Href != null).Select(summary => (uint)summary.Id).ToList() ?? new();

        /// <summary>
        /// List of AreaSummary
        /// </summary>
        public List<AreaSummary>? AreaSummaries { get; set; }
    }
}
