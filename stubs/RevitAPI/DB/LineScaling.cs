// Stand-in for Revit's Autodesk.Revit.DB.LineScaling: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum LineScaling
    {
        ViewScale = 0,
        ModelSpace = 1,
        PaperSpace = 2
    }
}
