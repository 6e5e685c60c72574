using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Managers
{
    /// <summary>
    /// The outline of an element in the active view: the four corners of its box at the box's
    /// lowest height, counter-clockwise from the minimum corner; empty when the element has no box.
    /// </summary>
    public class BoundingBoxManager
    {
        public BoundingBoxManager(Document document, ElementId elementId)
        {
            BoundingPoints = new List<XYZ>();
            var box = document.GetElement(elementId)?.get_BoundingBox(document.ActiveView);
            if (box == null) return;
            var min = box.Min;
            var max = box.Max;
            BoundingPoints.Add(new XYZ(min.X, min.Y, min.Z));
            BoundingPoints.Add(new XYZ(max.X, min.Y, min.Z));
            BoundingPoints.Add(new XYZ(max.X, max.Y, min.Z));
            BoundingPoints.Add(new XYZ(min.X, max.Y, min.Z));
        }

        public List<XYZ> BoundingPoints { get; }
    }
}
