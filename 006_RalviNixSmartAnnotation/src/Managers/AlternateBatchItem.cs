/*
 * Holds one independent tag together with an item index and a host length value.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Managers
{
    public class AlternateBatchItem
    {
        public IndependentTag Tag { get; set; }

        public int ItemIndex { get; set; }

        public double HostLength { get; set; }
    }
}
