// Stand-in for Revit's Autodesk.Revit.DB.ShellLayerType: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum ShellLayerType
    {
        Exterior = 0,
        Interior = 1
    }
}
