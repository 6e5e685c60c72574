// Stand-in for Revit's Autodesk.Revit.DB.TextElement: text in a view.
namespace Autodesk.Revit.DB
{
    public class TextElement : Element
    {
        public string Text { get; set; } = string.Empty;
        public XYZ Coord { get; set; } = XYZ.Zero;
        /// <summary>
        /// Revit only reads these two directions; here they can also be set.
        /// </summary>
        public XYZ BaseDirection { get; set; } = XYZ.BasisX;
        public XYZ UpDirection { get; set; } = XYZ.BasisY;
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
