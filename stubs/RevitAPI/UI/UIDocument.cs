// Stand-in for Revit's Autodesk.Revit.UI.UIDocument.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }

        public Autodesk.Revit.UI.Selection.Selection Selection { get; } = new Autodesk.Revit.UI.Selection.Selection();

        public UIApplication Application { get; set; }

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value;
        }

        public List<UIView> OpenViews { get; } = new List<UIView>();

        public IList<UIView> GetOpenUIViews()
        {
            if (OpenViews.Count == 0 && Document.ActiveView != null)
                OpenViews.Add(new UIView(Document.ActiveView.Id));
            return OpenViews;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Revit, which redraws the active view.
        /// </summary>
        public void RefreshActiveView() { }

        public void ShowElements(ICollection<ElementId> elementIds) => Selection.SetElementIds(elementIds);

        public void ShowElements(ElementId elementId) => Selection.SetElementIds(new List<ElementId> { elementId });

        public void ShowElements(Element element) => ShowElements(element.Id);
    }
}
