// Stand-in for Revit's Autodesk.Revit.DB.ViewDetailLevel: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum ViewDetailLevel
    {
        Fine = 3
    }
}
