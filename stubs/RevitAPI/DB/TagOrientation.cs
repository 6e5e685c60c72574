// Stand-in for Revit's Autodesk.Revit.DB.TagOrientation: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum TagOrientation
    {
        Horizontal = 0,
        Vertical = 1,
        AnyModelDirection = 2
    }
}
