// Stand-in for Revit's Autodesk.Revit.DB.UnitSystem: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum UnitSystem
    {
        Imperial = 0,
        Metric = 1
    }
}
