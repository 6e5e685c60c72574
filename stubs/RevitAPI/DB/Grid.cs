// Stand-in for Revit's Autodesk.Revit.DB.Grid: a grid line.
namespace Autodesk.Revit.DB
{
    public class Grid : DatumPlane
    {
        public Curve Curve { get; set; }

        /// <summary>The grid's curve flattened onto the view plane through the view origin.</summary>
        public override IList<Curve> GetCurvesInView(DatumExtentType extentMode, View view)
        {
            if (Curve == null) return new List<Curve>();
            XYZ Flatten(XYZ p) => p - view.ViewDirection * (p - view.Origin).DotProduct(view.ViewDirection);
            return new List<Curve> { Line.CreateBound(Flatten(Curve.GetEndPoint(0)), Flatten(Curve.GetEndPoint(1))) };
        }
    }
}
