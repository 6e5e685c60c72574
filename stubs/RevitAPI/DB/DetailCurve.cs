// Stand-in for Revit's Autodesk.Revit.DB.DetailCurve: a line drawn in a view.
namespace Autodesk.Revit.DB
{
    public class DetailCurve : Element
    {
        public Curve GeometryCurve { get; set; }
    }
}
