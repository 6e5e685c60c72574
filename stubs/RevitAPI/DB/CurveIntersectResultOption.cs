// Stand-in for Revit's Autodesk.Revit.DB.CurveIntersectResultOption: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum CurveIntersectResultOption
    {
        Simple = 0,
        Detailed = 1
    }
}
