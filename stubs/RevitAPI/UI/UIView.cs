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
        public bool ZoomedToFit { get; private set; }

        public void ZoomToFit() => ZoomedToFit = true;
    }
}
