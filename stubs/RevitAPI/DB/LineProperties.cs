// Stand-in for Revit's Autodesk.Revit.DB.LineProperties: how an exported line is drawn.
namespace Autodesk.Revit.DB
{
    public class LineProperties
    {
        public int LineWidth { get; set; } = 1;
    }
}
