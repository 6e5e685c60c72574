// Stand-in for Revit's Autodesk.Revit.DB.UV: a 2D point or vector.
namespace Autodesk.Revit.DB
{
    public class UV
    {
        public static readonly UV Zero = new UV(0, 0);
        public static readonly UV BasisU = new UV(1, 0);
        public static readonly UV BasisV = new UV(0, 1);

        public UV() { }

        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }
        public double V { get; }

        public UV Add(UV source) => new UV(U + source.U, V + source.V);
        public UV Subtract(UV source) => new UV(U - source.U, V - source.V);
        public UV Multiply(double value) => new UV(U * value, V * value);
        public double GetLength() => Math.Sqrt(U * U + V * V);
        public double DistanceTo(UV source) => Subtract(source).GetLength();
        public UV Normalize() => GetLength() < 1e-12 ? Zero : Multiply(1 / GetLength());
        public double DotProduct(UV source) => U * source.U + V * source.V;
        public double CrossProduct(UV source) => U * source.V - V * source.U;
        public bool IsAlmostEqualTo(UV source) => DistanceTo(source) <= 1e-9;

        public static UV operator +(UV a, UV b) => a.Add(b);
        public static UV operator -(UV a, UV b) => a.Subtract(b);
        public static UV operator *(UV a, double value) => a.Multiply(value);

        public override string ToString() => $"({U:0.000000000}, {V:0.000000000})";

        public bool IsAlmostEqualTo(UV source, double tolerance) => DistanceTo(source) <= tolerance;
    }
}
