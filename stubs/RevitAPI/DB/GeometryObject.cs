// Stand-in for Revit's Autodesk.Revit.DB.GeometryObject: base of curves, solids and geometry containers.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
        public Visibility Visibility { get; set; } = Visibility.Visible;
    }
}
