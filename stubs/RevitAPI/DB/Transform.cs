// Stand-in for Revit's Autodesk.Revit.DB.Transform: an affine transform (origin and three basis vectors), applied for real.
namespace Autodesk.Revit.DB
{
    public class Transform
    {
        public Transform(Transform source)
        {
            Origin = source.Origin;
            BasisX = source.BasisX;
            BasisY = source.BasisY;
            BasisZ = source.BasisZ;
        }

        private Transform(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        public bool IsIdentity => Origin.IsZeroLength() && BasisX.IsAlmostEqualTo(XYZ.BasisX)
            && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ);

        public double Determinant => BasisX.TripleProduct(BasisY, BasisZ);

        public XYZ OfVector(XYZ vector) =>
            BasisX.Multiply(vector.X).Add(BasisY.Multiply(vector.Y)).Add(BasisZ.Multiply(vector.Z));

        public XYZ OfPoint(XYZ point) => Origin.Add(OfVector(point));

        public Transform Multiply(Transform right) =>
            new Transform(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));

        public static Transform operator *(Transform left, Transform right) => left.Multiply(right);

        public Transform Inverse
        {
            get
            {
                var det = Determinant;
                var x = BasisY.CrossProduct(BasisZ).Divide(det);
                var y = BasisZ.CrossProduct(BasisX).Divide(det);
                var z = BasisX.CrossProduct(BasisY).Divide(det);
                var bx = new XYZ(x.X, y.X, z.X);
                var by = new XYZ(x.Y, y.Y, z.Y);
                var bz = new XYZ(x.Z, y.Z, z.Z);
                var inverse = new Transform(XYZ.Zero, bx, by, bz);
                inverse.Origin = inverse.OfVector(Origin).Negate();
                return inverse;
            }
        }

        public static Transform CreateTranslation(XYZ vector) => new Transform(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public static Transform CreateRotation(XYZ axis, double angle) => CreateRotationAtPoint(axis, angle, XYZ.Zero);

        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            var k = axis.Normalize();
            XYZ Rotate(XYZ v) => v.Multiply(Math.Cos(angle)).Add(k.CrossProduct(v).Multiply(Math.Sin(angle)))
                .Add(k.Multiply(k.DotProduct(v) * (1 - Math.Cos(angle))));
            var rotation = new Transform(XYZ.Zero, Rotate(XYZ.BasisX), Rotate(XYZ.BasisY), Rotate(XYZ.BasisZ));
            rotation.Origin = origin.Subtract(rotation.OfVector(origin));
            return rotation;
        }

        public double Scale => BasisX.GetLength();

        /// <summary>
        /// Any dimension other than 0 or 1 gives BasisZ here; Revit accepts only 0 to 2.
        /// </summary>
        public XYZ get_Basis(int dimension) => dimension == 0 ? BasisX : dimension == 1 ? BasisY : BasisZ;

        public Transform ScaleBasisAndOrigin(double scale) =>
            new Transform(Origin.Multiply(scale), BasisX.Multiply(scale), BasisY.Multiply(scale), BasisZ.Multiply(scale));
    }
}
