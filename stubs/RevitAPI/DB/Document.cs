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
            Record($"Element made: {element.GetType().Name} {element.Id}");
            return element;
        }

        public Element GetElement(ElementId id) => id != null && _elements.TryGetValue(id, out var element) ? element : null;

        /// <summary>The default type of a group: here the model's first text note type, or the invalid id when it has none.</summary>
        public ElementId GetDefaultElementTypeId(ElementTypeGroup group) => _elements.Values.OfType<TextNoteType>().FirstOrDefault()?.Id ?? ElementId.InvalidElementId;

        public ICollection<ElementId> Delete(ElementId id)
        {
            var deleted = new List<ElementId>();
            if (id != null && _elements.Remove(id))
            {
                deleted.Add(id);
                Deleted.Add(id);
                Record($"Element deleted: {id}");
            }
            return deleted;
        }

        public ICollection<ElementId> Delete(ICollection<ElementId> ids) => ids.ToList().SelectMany(Delete).ToList();

        /// <summary>What was done to the model (transactions, elements made or deleted), for the host to print.</summary>
        public List<string> Records { get; } = new List<string>();

        public void Record(string text) => Records.Add(text);

        /// <summary>What the stand-in recorded (the host prints it): transactions, ids made, changed, deleted.</summary>
        public List<Transaction> Transactions { get; } = new List<Transaction>();
        public List<ElementId> Created { get; } = new List<ElementId>();
        public List<ElementId> Modified { get; } = new List<ElementId>();
        public List<ElementId> Deleted { get; } = new List<ElementId>();

        public View ActiveView { get; set; }
        public bool IsModifiable { get; set; } = true;
        public bool IsReadOnly { get; set; }
        public bool IsLinked { get; set; }
        public Autodesk.Revit.ApplicationServices.Application Application { get; set; }
        public ProjectInfo ProjectInformation { get; set; }
        public Units Units { get; set; } = new Units(UnitSystem.Metric);
        /// <summary>Families the stand-in "loads" by file name: path to the family it adds.</summary>
        public Dictionary<string, Func<Family>> FamilyFiles { get; } = new Dictionary<string, Func<Family>>(StringComparer.OrdinalIgnoreCase);

        public Units GetUnits() => Units;

        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

        public Element GetElement(string uniqueId) => _elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);

        public void Regenerate() { }

        /// <summary>Writes a placeholder DXF per view into the folder (the host's drawing writer is not rebuilt).</summary>
        public bool Export(string folder, string name, ICollection<ElementId> views, DXFExportOptions options)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name.EndsWith(".dxf", StringComparison.OrdinalIgnoreCase) ? name : name + ".dxf"),
                "0\nSECTION\n2\nENTITIES\n0\nENDSEC\n0\nEOF\n");
            Record($"Exported DXF: {name}");
            return true;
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

        public void ExportImage(ImageExportOptions options) { }

        /// <summary>Failures the next committed transaction reports (set by the host or a test).</summary>
        public List<FailureMessageAccessor> PendingFailures { get; } = new List<FailureMessageAccessor>();

        private Autodesk.Revit.Creation.Document _create;

        public Autodesk.Revit.Creation.Document Create => _create ??= new Autodesk.Revit.Creation.Document(this);
        private BindingMap _parameterBindings;
        public BindingMap ParameterBindings => _parameterBindings ??= new BindingMap { Document = this };
        public Settings Settings { get; } = new Settings();
        private bool _closed;
        public bool IsValidObject => !_closed;

        public bool Close(bool saveModified) => _closed = true;
        public ProjectLocation ActiveProjectLocation { get; set; } = new ProjectLocation();
        public bool IsModelInCloud { get; set; }

        /// <summary>Family documents by family (the host or a test sets them); EditFamily opens them.</summary>
        public Dictionary<ElementId, Document> FamilyDocuments { get; } = new Dictionary<ElementId, Document>();

        /// <summary>As in Revit, refused while the document has an open transaction.</summary>
        public Document EditFamily(Family family) =>
            Transactions.Any(t => t.Status == TransactionStatus.Started) ? throw new Autodesk.Revit.Exceptions.InvalidOperationException("The document has an open transaction.") :
            FamilyDocuments.TryGetValue(family.Id, out var document) ? document : throw new Autodesk.Revit.Exceptions.InvalidOperationException("The family cannot be edited.");

        public ModelPath GetCloudModelPath() => new ModelPath(PathName);

        /// <summary>Loads a type from a family file into the document: here the type is made from the file name.</summary>
        public bool LoadFamilySymbol(string filename, string name, out FamilySymbol symbol)
        {
            symbol = Elements.OfType<FamilySymbol>().FirstOrDefault(s => s.Name == name && s.FamilyName == Path.GetFileNameWithoutExtension(filename));
            if (symbol != null)
                return false;
            if (!File.Exists(filename))
                return false;
            symbol = Add(new FamilySymbol { Name = name, FamilyName = Path.GetFileNameWithoutExtension(filename) });
            return true;
        }
    }
}
