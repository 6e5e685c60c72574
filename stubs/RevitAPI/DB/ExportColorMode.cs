// Stand-in for Revit's Autodesk.Revit.DB.ExportColorMode: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum ExportColorMode
    {
        IndexColors = 0,
        TrueColor = 1,
        TrueColorPerView = 2
    }
}
