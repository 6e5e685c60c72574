// Stand-in for Revit's Autodesk.Revit.DB.LeaderEndCondition: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum LeaderEndCondition
    {
        Attached = 0,
        Free = 1
    }
}
