// Stand-in for Revit's Autodesk.Revit.UI.PostableCommand: the members the add-ins name.
namespace Autodesk.Revit.UI
{
    public enum PostableCommand
    {
        Filters = 1,
        VisibilityOrGraphics = 2
    }
}
