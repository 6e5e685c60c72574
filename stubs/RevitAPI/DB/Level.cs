// Stand-in for Revit's Autodesk.Revit.DB.Level: a level.
namespace Autodesk.Revit.DB
{
    public class Level : DatumPlane
    {
        public double Elevation { get; set; }
        public double ProjectElevation => Elevation;

        /// <summary>In a section or elevation: a horizontal line at the level across the view's crop box.</summary>
        public override IList<Curve> GetCurvesInView(DatumExtentType extentMode, View view)
        {
            var box = view.CropBox;
            var start = box.Transform.OfPoint(box.Min);
            var end = box.Transform.OfPoint(box.Max);
            var right = view.RightDirection;
            var from = new XYZ(start.X, start.Y, Elevation);
            var to = from + right * (end - start).DotProduct(right);
            return from.DistanceTo(to) < 1e-9 ? new List<Curve>() : new List<Curve> { Line.CreateBound(from, to) };
        }
    }
}
