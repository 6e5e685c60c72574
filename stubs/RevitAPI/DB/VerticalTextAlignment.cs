// Stand-in for Revit's Autodesk.Revit.DB.VerticalTextAlignment: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum VerticalTextAlignment
    {
        Top = 0,
        Middle = 1,
        Bottom = 2
    }
}
