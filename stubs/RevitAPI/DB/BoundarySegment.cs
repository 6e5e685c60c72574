// Stand-in for Revit's Autodesk.Revit.DB.BoundarySegment: one piece of a room, space or area boundary.
namespace Autodesk.Revit.DB
{
    public class BoundarySegment
    {
        public BoundarySegment(Curve curve, ElementId elementId)
        {
            Curve = curve;
            ElementId = elementId;
        }
        public Curve Curve { get; }
        public ElementId ElementId { get; }
        public Curve GetCurve() => Curve;
    }
}
