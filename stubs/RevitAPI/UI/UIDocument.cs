// Stand-in for Revit's Autodesk.Revit.UI.UIDocument: the open document, its active view and selection.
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

        public UIApplication Application { get; set; }
        public Selection.Selection Selection { get; } = new Selection.Selection();
        /// <summary>Ids the host was asked to show, in order.</summary>
        public List<ElementId> ShownElements { get; } = new List<ElementId>();

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value;
        }

        public void ShowElements(ICollection<ElementId> elementIds) => ShownElements.AddRange(elementIds);

        public void ShowElements(Element element) => ShownElements.Add(element.Id);

        public IList<UIView> GetOpenUIViews() => Document.ActiveView == null ? new List<UIView>() : new List<UIView> { new UIView(Document.ActiveView.Id) };
    }
}
