// Stand-in for Revit's Autodesk.Revit.DB.Document: keeps its elements by ElementId.
namespace Autodesk.Revit.DB
{
    public class Document
    {
        private readonly Dictionary<ElementId, Element> _elements = new Dictionary<ElementId, Element>();
        private long _nextId = 1000;

        public string Title { get; set; } = "Project";
        public string PathName { get; set; } = string.Empty;
        public bool IsFamilyDocument { get; set; }

        public IEnumerable<Element> Elements => _elements.Values;

        /// <summary>Adds an element to the model and gives it the next free id (host and tests build models with it).</summary>
        public T Add<T>(T element) where T : Element
        {
            element.Id = new ElementId(_nextId++);
            element.Document = this;
            _elements[element.Id] = element;
            return element;
        }

        public Element GetElement(ElementId id) => id != null && _elements.TryGetValue(id, out var element) ? element : null;

        public ICollection<ElementId> Delete(ElementId id)
        {
            var deleted = new List<ElementId>();
            if (id != null && _elements.Remove(id))
                deleted.Add(id);
            return deleted;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> ids) => ids.ToList().SelectMany(Delete).ToList();
    }
}
