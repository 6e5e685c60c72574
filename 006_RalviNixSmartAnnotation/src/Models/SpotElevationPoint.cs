using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// Where a spot elevation goes: the element and its reference point (null: the curve start).
    /// </summary>
    public record SpotElevationPoint
    {
        public ElementId ElementId { get; set; }
        public XYZ RefPoint { get; set; }
    }
}
