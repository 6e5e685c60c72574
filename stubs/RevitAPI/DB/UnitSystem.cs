// Stand-in for Revit's Autodesk.Revit.DB.UnitSystem.
namespace Autodesk.Revit.DB
{
    public enum UnitSystem
    {
        Imperial = 0,
        Metric = 1,
    }
}
