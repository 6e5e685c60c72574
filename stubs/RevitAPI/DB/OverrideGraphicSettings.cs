// Stand-in for Revit's Autodesk.Revit.DB.OverrideGraphicSettings: graphic overrides of an element in a view.
namespace Autodesk.Revit.DB
{
    public class OverrideGraphicSettings
    {
        public Color ProjectionLineColor { get; private set; } = Color.InvalidColorValue;
        public OverrideGraphicSettings SetProjectionLineColor(Color color)
        {
            ProjectionLineColor = color;
            return this;
        }
    }
}
