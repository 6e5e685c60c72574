/*
 * Groups a Revit reference with an origin, a direction and a list of points.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    public class ReferenceLineModel
    {
        public XYZ Direction { get; set; }
        public XYZ Origin { get; set; }
        public IList<XYZ> Points { get; set; }
        public Autodesk.Revit.DB.Reference Reference { get; set; }
    }
}
