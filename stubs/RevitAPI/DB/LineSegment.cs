// Stand-in for Revit's Autodesk.Revit.DB.LineSegment: a straight line piece being exported.
namespace Autodesk.Revit.DB
{
    public class LineSegment : RenderNode
    {
        public LineSegment(XYZ startPoint, XYZ endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }
        public XYZ StartPoint { get; }
        public XYZ EndPoint { get; }
        public LineProperties LineProperties { get; } = new LineProperties();
    }
}
