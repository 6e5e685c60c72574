/*
 * Carries what is needed to create one dimension: the chain id, text locations, references,
 * dimension style id, and leader and pinned flags.
 */
using System.Collections.Generic;
using RalviNix.SmartAnnotation.RevitJsonModels;

namespace RalviNix.SmartAnnotation.Models
{
    internal class DimensionCreationRequest
    {
        /// <summary>
        /// Starts with empty lists, so a request built without arguments has no null collections.
        /// </summary>
        public DimensionCreationRequest()
        {
            TextLocations = new List<XYZModel>();
            References = new List<ReferencesJsonModel>();
        }

        /// <summary>
        /// Stores the given lists as they are, without copying them.
        /// </summary>
        public DimensionCreationRequest(int chainId, List<XYZModel> textLocations, IList<ReferencesJsonModel> references, long dimensionStyleId, bool leader, bool pinned)
        {
            ChainId = chainId;
            TextLocations = textLocations;
            References = references;
            DimensionStyleId = dimensionStyleId;
            Leader = leader;
            Pinned = pinned;
        }

        public int ChainId { get; set; }

        public List<XYZModel> TextLocations { get; set; }

        public IList<ReferencesJsonModel> References { get; set; }

        public long DimensionStyleId { get; set; }

        public bool Leader { get; set; }

        public bool Pinned { get; set; }
    }
}
