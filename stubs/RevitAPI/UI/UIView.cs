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
        public IList<XYZ> GetZoomCorners() => new List<XYZ> { Corner1, Corner2 };
        /// <summary>
        /// Does nothing here, unlike Revit, which zooms the view to fit.
        /// </summary>
        public void ZoomToFit() { }
    }
}
