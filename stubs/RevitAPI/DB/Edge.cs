// Stand-in for Revit's Autodesk.Revit.DB.Edge: an edge given by its curve.
namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
        public Edge(Curve curve)
        {
            Curve = curve;
        }

        public Curve Curve { get; }
        public Reference Reference { get; set; }

        public Curve AsCurve() => Curve;
        public IList<XYZ> Tessellate() => Curve.Tessellate();
    }
}
