// Stand-in for Revit's Autodesk.Revit.DB.DatumPlane: a grid, level or reference plane.
namespace Autodesk.Revit.DB
{
    public class DatumPlane : Element
    {
        public virtual IList<Curve> GetCurvesInView(DatumExtentType extentMode, View view) => new List<Curve>();
    }
}
