// Stand-in for Revit's Autodesk.Revit.UI.UIView: an open view window.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIView
    {
        public UIView(ElementId viewId)
        {
            ViewId = viewId;
        }
        public ElementId ViewId { get; }
        public XYZ Corner1 { get; set; } = new XYZ(-50, -50, 0);
        public XYZ Corner2 { get; set; } = new XYZ(50, 50, 0);
        public Autodesk.Revit.DB.Rectangle Rectangle { get; set; } = new Autodesk.Revit.DB.Rectangle(0, 0, 1920, 1080);
        public IList<XYZ> GetZoomCorners() => new List<XYZ> { Corner1, Corner2 };
        public Autodesk.Revit.DB.Rectangle GetWindowRectangle() => Rectangle;
        public void ZoomAndCenterRectangle(XYZ viewCorner1, XYZ viewCorner2)
        {
            Corner1 = viewCorner1;
            Corner2 = viewCorner2;
        }

        public void ZoomToFit() { }
    }
}
