// Stand-in for Revit's Autodesk.Revit.UI.DockPosition: where a dockable pane docks.
namespace Autodesk.Revit.UI
{
    public enum DockPosition
    {
        Top,
        Left,
        Right,
        Bottom,
        Floating,
        Tabbed
    }
}
