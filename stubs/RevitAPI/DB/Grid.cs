// Stand-in for Revit's Autodesk.Revit.DB.Grid: a grid line.
namespace Autodesk.Revit.DB
{
    public class Grid : Element
    {
        public Curve Curve { get; set; }
    }
}
