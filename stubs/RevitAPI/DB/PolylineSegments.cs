// Stand-in for Revit's Autodesk.Revit.DB.PolylineSegments: connected straight pieces being exported.
namespace Autodesk.Revit.DB
{
    public class PolylineSegments : RenderNode
    {
        public PolylineSegments(IList<XYZ> vertices)
        {
            Vertices = vertices;
        }
        public IList<XYZ> Vertices { get; }
        public LineProperties LineProperties { get; } = new LineProperties();
        public IList<XYZ> GetVertices() => Vertices;
    }
}
