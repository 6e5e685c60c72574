// Stand-in for Revit's Autodesk.Revit.DB.PlanarFace.
namespace Autodesk.Revit.DB
{
    public class PlanarFace : Face
    {
        public XYZ Origin { get; set; } = XYZ.Zero;
        public XYZ FaceNormal { get; set; } = XYZ.BasisZ;
        public XYZ XVector { get; set; } = XYZ.BasisX;
        public XYZ YVector { get; set; } = XYZ.BasisY;

        public override XYZ Evaluate(UV uv) => Origin + XVector * uv.U + YVector * uv.V;

        public override IntersectionResult Project(XYZ point)
        {
            var v = point - Origin;
            var uv = new UV(v.DotProduct(XVector), v.DotProduct(YVector));
            return new IntersectionResult(Evaluate(uv), 0, Math.Abs(v.DotProduct(FaceNormal))) { UVPoint = uv };
        }

        public override Transform ComputeDerivatives(UV point)
        {
            var transform = Transform.Identity;
            transform.Origin = Evaluate(point);
            transform.BasisX = XVector;
            transform.BasisY = YVector;
            transform.BasisZ = FaceNormal;
            return transform;
        }

        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = null;
            // Revit intersects any curve with the face, and only within its edges; this stub
            // handles lines only and treats the face as an unbounded plane.
            if (!(curve is Line line)) return SetComparisonResult.Disjoint;
            var denominator = line.Direction.DotProduct(FaceNormal);
            if (Math.Abs(denominator) < 1e-12) return SetComparisonResult.Disjoint;
            var t = (Origin - line.Origin).DotProduct(FaceNormal) / denominator;
            if (!line.IsInside(t)) return SetComparisonResult.Disjoint;
            results = new IntersectionResultArray();
            results.Append(new IntersectionResult(line.PointAt(t), t, 0) { UVPoint = Project(line.PointAt(t)).UVPoint });
            return SetComparisonResult.Overlap;
        }
    }
}
