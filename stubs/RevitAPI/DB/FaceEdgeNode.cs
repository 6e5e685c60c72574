// Stand-in for Revit's Autodesk.Revit.DB.FaceEdgeNode: an edge of a face (2D contexts).
namespace Autodesk.Revit.DB
{
    public class FaceEdgeNode : RenderNode
    {
        public FaceEdgeNode(Edge edge)
        {
            Edge = edge;
        }
        public Edge Edge { get; }
        public LineProperties LineProperties { get; } = new LineProperties();
        public Edge GetFaceEdge() => Edge;
    }
}
