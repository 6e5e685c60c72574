// Stand-in for Revit's Autodesk.Revit.DB.Visibility.
namespace Autodesk.Revit.DB
{
    public enum Visibility
    {
        Invisible = 0,
        Visible = 1
    }
}
