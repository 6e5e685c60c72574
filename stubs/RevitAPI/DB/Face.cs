// Stand-in for Revit's Autodesk.Revit.DB.Face: a face with its edge loops and an optional plane.
namespace Autodesk.Revit.DB
{
    public class Face : GeometryObject
    {
        public Reference Reference { get; set; }
        public double Area { get; set; }
        public EdgeArrayArray EdgeLoops { get; } = new EdgeArrayArray();

        public IList<CurveLoop> GetEdgesAsCurveLoops() => EdgeLoops.Select(loop => CurveLoop.Create(loop.Select(e => e.AsCurve()).ToList())).ToList();

        /// <summary>Crossing of a curve with the face: planar faces only (other faces report none).</summary>
        public virtual SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = null;
            return SetComparisonResult.Disjoint;
        }

        public int Id { get; set; } = -1;

        public virtual XYZ Evaluate(UV uv) => XYZ.Zero;

        public virtual IntersectionResult Project(XYZ point) => null;

        public virtual BoundingBoxUV GetBoundingBox() => new BoundingBoxUV(0, 0, 0, 0);

        public virtual Transform ComputeDerivatives(UV point) => Transform.Identity;
    }
}
