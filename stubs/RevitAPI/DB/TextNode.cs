// Stand-in for Revit's Autodesk.Revit.DB.TextNode: text being exported.
namespace Autodesk.Revit.DB
{
    public class TextNode : RenderNode
    {
        /// <summary>
        /// Read-only on Revit's text node; settable here.
        /// </summary>
        public string Text { get; set; } = string.Empty;
        public XYZ Position { get; set; } = XYZ.Zero;
        public XYZ BaseDirection { get; set; } = XYZ.BasisX;
        public XYZ UpDirection { get; set; } = XYZ.BasisY;
        public double Width { get; set; }
        public double Height { get; set; }
        public HorizontalTextAlignment HorizontalAlignment { get; set; }
        public VerticalTextAlignment VerticalAlignment { get; set; }
    }
}
