// Stand-in for Revit's Autodesk.Revit.DB.Events.DocumentChangedEventArgs: what a transaction changed in a document.
namespace Autodesk.Revit.DB.Events
{
    public class DocumentChangedEventArgs : EventArgs
    {
        public DocumentChangedEventArgs(Document document, ICollection<ElementId> added, ICollection<ElementId> modified, ICollection<ElementId> deleted)
        {
            Document = document;
            Added = added;
            Modified = modified;
            Deleted = deleted;
        }

        public Document Document { get; }
        public ICollection<ElementId> Added { get; }
        public ICollection<ElementId> Modified { get; }
        public ICollection<ElementId> Deleted { get; }

        public ICollection<ElementId> GetAddedElementIds() => Added;
        public ICollection<ElementId> GetModifiedElementIds() => Modified;
        public ICollection<ElementId> GetAddedElementIds(ElementFilter filter) => Added.Where(id => filter.PassesFilter(Document.GetElement(id))).ToList();
        public ICollection<ElementId> GetModifiedElementIds(ElementFilter filter) => Modified.Where(id => filter.PassesFilter(Document.GetElement(id))).ToList();
    }
}
