// Stand-in for Revit's Autodesk.Revit.DB.HorizontalTextAlignment: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum HorizontalTextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }
}
