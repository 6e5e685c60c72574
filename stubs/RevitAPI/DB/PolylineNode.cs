// Stand-in for Revit's Autodesk.Revit.DB.PolylineNode: a polyline being exported.
namespace Autodesk.Revit.DB
{
    public class PolylineNode : RenderNode
    {
        public PolylineNode(IList<XYZ> points)
        {
            Points = points;
        }
        public IList<XYZ> Points { get; }
        public LineProperties LineProperties { get; } = new LineProperties();
        public PolyLine GetPolyline() => new PolyLine(Points);
    }
}
