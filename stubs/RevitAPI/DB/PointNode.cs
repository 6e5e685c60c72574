// Stand-in for Revit's Autodesk.Revit.DB.PointNode: a point being exported.
namespace Autodesk.Revit.DB
{
    public class PointNode : RenderNode
    {
        public PointNode(XYZ point)
        {
            Point = point;
        }
        public XYZ Point { get; }
    }
}
