// Stand-in for Revit's Autodesk.Revit.DB.PropOverrideMode: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum PropOverrideMode
    {
        ByEntity = 0,
        ByLayer = 1,
        NewLayer = 2
    }
}
