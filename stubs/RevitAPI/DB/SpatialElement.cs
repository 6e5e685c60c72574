// Stand-in for Revit's Autodesk.Revit.DB.SpatialElement: a room, space or area.
namespace Autodesk.Revit.DB
{
    public class SpatialElement : Element
    {
        public double Area { get; set; }
        public string Number { get; set; } = string.Empty;

        public List<IList<BoundarySegment>> BoundarySegments { get; } = new List<IList<BoundarySegment>>();
        /// <summary>
        /// Ignores the options and returns the stored lists as they were set, unlike Revit, which
        /// computes boundaries according to them.
        /// </summary>
        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options) => BoundarySegments;
    }
}
