// Stand-in for Revit's Autodesk.Revit.DB.Curve: a parametric curve; lines and arcs evaluate, project and intersect for real.
namespace Autodesk.Revit.DB
{
    public abstract class Curve : GeometryObject
    {
        public bool IsBound { get; protected set; } = true;
        public Reference Reference { get; set; }

        /// <summary>Raw parameter range of a bound curve.</summary>
        protected double StartParameter { get; set; }
        protected double EndParameter { get; set; } = 1;

        public abstract XYZ PointAt(double rawParameter);
        public abstract XYZ TangentAt(double rawParameter);
        public abstract double Length { get; }

        public double GetEndParameter(int index) => index == 0 ? StartParameter : EndParameter;

        public XYZ GetEndPoint(int index) => PointAt(GetEndParameter(index));

        /// <summary>
        /// Returns the whole curve's reference for either end, where Revit gives a reference to
        /// that end point itself.
        /// </summary>
        public Reference GetEndPointReference(int index) => Reference;

        public double ComputeRawParameter(double normalizedParameter) =>
            StartParameter + normalizedParameter * (EndParameter - StartParameter);

        public XYZ Evaluate(double parameter, bool normalized) =>
            PointAt(normalized ? ComputeRawParameter(parameter) : parameter);

        /// <summary>
        /// Only Origin and BasisX are filled here, and BasisY and BasisZ stay as in the identity
        /// transform, while Revit puts the second derivative in BasisY.
        /// </summary>
        public Transform ComputeDerivatives(double parameter, bool normalized)
        {
            var raw = normalized ? ComputeRawParameter(parameter) : parameter;
            var transform = Transform.Identity;
            transform.Origin = PointAt(raw);
            transform.BasisX = TangentAt(raw);
            return transform;
        }

        /// <summary>
        /// By default a line gives its 2 end points and any other curve 17 evenly spaced points,
        /// where Revit spaces its points by curvature and tolerance.
        /// </summary>
        public virtual IList<XYZ> Tessellate()
        {
            var points = new List<XYZ>();
            var steps = this is Line ? 1 : 16;
            for (var i = 0; i <= steps; i++)
                points.Add(Evaluate((double)i / steps, true));
            return points;
        }

        /// <summary>Nearest point of the curve (bound curves clamp to their ends), found by sampling and refining.</summary>
        public virtual IntersectionResult Project(XYZ point)
        {
            double best = StartParameter, bestDistance = double.MaxValue;
            const int samples = 64;
            double low = StartParameter, high = EndParameter;
            for (var pass = 0; pass < 4; pass++)
            {
                for (var i = 0; i <= samples; i++)
                {
                    var t = low + (high - low) * i / samples;
                    var distance = PointAt(t).DistanceTo(point);
                    if (distance < bestDistance)
                    {
                        bestDistance = distance;
                        best = t;
                    }
                }
                var step = (high - low) / samples;
                low = Math.Max(StartParameter, best - step);
                high = Math.Min(EndParameter, best + step);
            }
            return new IntersectionResult(PointAt(best), best, bestDistance);
        }

        public double Distance(XYZ point) => Project(point).Distance;

        public virtual bool IsInside(double parameter) => parameter >= StartParameter - 1e-9 && parameter <= EndParameter + 1e-9;

        public virtual void MakeBound(double startParameter, double endParameter)
        {
            StartParameter = startParameter;
            EndParameter = endParameter;
            IsBound = true;
        }

        public abstract Curve CreateTransformed(Transform transform);

        public abstract Curve CreateReversed();

        public Curve Clone() => CreateTransformed(Transform.Identity);

        public virtual SetComparisonResult Intersect(Curve curve) => Intersect(curve, out _);

        public virtual SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = new IntersectionResultArray();
            if (this is Line a && curve is Line b)
            {
                var d1 = a.Direction;
                var d2 = b.Direction;
                var cross = d1.CrossProduct(d2);
                var diff = b.Origin.Subtract(a.Origin);
                if (cross.IsZeroLength())
                {
                    var offset = diff.Subtract(d1.Multiply(diff.DotProduct(d1)));
                    if (!offset.IsZeroLength())
                        return SetComparisonResult.Disjoint;
                    return a.Project(b.GetEndPoint(0)).Distance < 1e-9 || a.Project(b.GetEndPoint(1)).Distance < 1e-9
                        ? SetComparisonResult.Equal
                        : SetComparisonResult.Disjoint;
                }
                if (Math.Abs(diff.DotProduct(cross)) > 1e-9)
                    return SetComparisonResult.Disjoint;
                var t = diff.CrossProduct(d2).DotProduct(cross) / cross.DotProduct(cross);
                var u = diff.CrossProduct(d1).DotProduct(cross) / cross.DotProduct(cross);
                var pa = a.Origin.Add(d1.Multiply(t));
                if ((a.IsBound && !a.IsInside(t)) || (b.IsBound && !b.IsInside(u)))
                    return SetComparisonResult.Disjoint;
                resultArray.Append(new IntersectionResult(pa, t, 0));
                return SetComparisonResult.Overlap;
            }
            // For any pair other than two lines, only the other curve's tessellation points that
            // lie on this one count, so crossings between those points are missed; Revit computes
            // the exact intersections.
            foreach (var point in curve.Tessellate())
            {
                var projection = Project(point);
                if (projection.Distance < 1e-6)
                    resultArray.Append(projection);
            }
            return resultArray.Size > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }

        public bool IsClosed => !IsBound || GetEndPoint(0).IsAlmostEqualTo(GetEndPoint(1));

        public CurveIntersectResult Intersect(Curve curve, CurveIntersectResultOption option)
        {
            var result = Intersect(curve, out var array);
            var overlaps = new List<CurveOverlapPoint>();
            if (array != null)
                foreach (IntersectionResult item in array)
                    overlaps.Add(new CurveOverlapPoint(item.XYZPoint));
            return new CurveIntersectResult(result, overlaps);
        }
    }
}
