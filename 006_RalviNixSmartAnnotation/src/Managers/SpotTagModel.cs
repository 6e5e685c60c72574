/*
 * Carries the inputs for one spot elevation: a reference point, a linked element id, the elevation
 * display option and an optional relative level.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Managers
{
    internal class SpotTagModel
    {
        public XYZ RefPoint { get; set; }
        public LinkElementId ElementId { get; set; }
        public SpotDisplayElevationOption SpotDisplayElevation { get; set; }
        public ElementId SpotRelativeLevel { get; set; }
    }
}
