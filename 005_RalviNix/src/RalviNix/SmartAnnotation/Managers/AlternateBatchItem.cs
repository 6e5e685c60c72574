using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Managers
{
    /// <summary>
    /// Represents an item in a batch of alternate item.
    /// </summary>
    public class AlternateBatchItem
    {
        /// <summary>
        /// Gets or sets the Tag associated with the item.
        /// </summary>
        public IndependentTag Tag { get; set; }

        /// <summary>
        /// Gets or sets the position of the item in the batch.
        /// </summary>
        public int ItemIndex { get; set; }

        /// <summary>
        /// Gets or sets the length of the host element.
        /// </summary>
        public double HostLength { get; set; }
    }
}
