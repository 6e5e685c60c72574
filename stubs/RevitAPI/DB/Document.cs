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
            Created.Add(element.Id);
            return element;
        }

        public Element GetElement(ElementId id) => id != null && _elements.TryGetValue(id, out var element) ? element : null;

        public ICollection<ElementId> Delete(ElementId id)
        {
            var deleted = new List<ElementId>();
            if (id != null && _elements.Remove(id))
            {
                deleted.Add(id);
                Deleted.Add(id);
            }
            return deleted;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> ids) => ids.ToList().SelectMany(Delete).ToList();
    
        /// <summary>What the stand-in recorded (the host prints it): transactions, ids made, changed, deleted.</summary>
        public List<Transaction> Transactions { get; } = new List<Transaction>();
        public List<ElementId> Created { get; } = new List<ElementId>();
        public List<ElementId> Modified { get; } = new List<ElementId>();
        public List<ElementId> Deleted { get; } = new List<ElementId>();
        public View ActiveView { get; set; }
        public Units Units { get; set; } = new Units(UnitSystem.Metric);
        public Creation.Document Create => new Creation.Document(this);
        /// <summary>Families the stand-in "loads" by file name: path to the family it adds.</summary>
        public Dictionary<string, Func<Family>> FamilyFiles { get; } = new Dictionary<string, Func<Family>>(StringComparer.OrdinalIgnoreCase);
        public List<ImageExportOptions> ExportedImages { get; } = new List<ImageExportOptions>();

        public Units GetUnits() => Units;

        public void Regenerate()
        {
        }

        public bool LoadFamily(string fileName, out Family family) => LoadFamily(fileName, null, out family);

        public bool LoadFamily(string fileName, IFamilyLoadOptions options, out Family family)
        {
            family = null;
            if (!System.IO.File.Exists(fileName))
                return false;
            var name = System.IO.Path.GetFileNameWithoutExtension(fileName);
            // A family file here holds a detail component unless FamilyFiles says otherwise.
            family = FamilyFiles.TryGetValue(name, out var make) ? make() : new Family { Name = name, FamilyCategory = new Category(BuiltInCategory.OST_DetailComponents) };
            Add(family);
            var symbol = Add(new FamilySymbol { Name = name, FamilyName = name, Family = family, Category = family.FamilyCategory });
            family.SymbolIds.Add(symbol.Id);
            return true;
        }

        public void ExportImage(ImageExportOptions options) => ExportedImages.Add(options);
    }
}
