// Stand-in for Revit's Autodesk.Revit.DB.BindingMap: the parameter bindings of a document.
namespace Autodesk.Revit.DB
{
    public class BindingMap
    {
        private readonly Dictionary<Definition, Binding> _bindings = new Dictionary<Definition, Binding>();
        public int Size => _bindings.Count;
        public bool Insert(Definition key, Binding item) => Insert(key, item, new ForgeTypeId());
        public bool Insert(Definition key, Binding item, ForgeTypeId groupTypeId)
        {
            if (key is ExternalDefinition external && Document != null)
                key = Share(external, item as ElementBinding);
            if (_bindings.ContainsKey(key))
                return false;
            _bindings[key] = item;
            return true;
        }
        public bool ReInsert(Definition key, Binding item) => ReInsert(key, item, new ForgeTypeId());
        public bool ReInsert(Definition key, Binding item, ForgeTypeId groupTypeId)
        {
            _bindings[key] = item;
            return true;
        }
        public bool Remove(Definition key) => _bindings.Remove(key);
        public bool Contains(Definition key) => _bindings.ContainsKey(key);
        public Binding this[Definition key] => _bindings.TryGetValue(key, out var binding) ? binding : null;
        public DefinitionBindingMapIterator ForwardIterator() => new DefinitionBindingMapIterator(_bindings.ToList());

        /// <summary>The document whose shared parameters a binding of a file definition makes.</summary>
        public Document Document { get; set; }

        /// <summary>
        /// Binding a shared parameter file's definition makes its SharedParameterElement in the document and gives every
        /// element of the bound categories the parameter (texts as strings, other specs as numbers).
        /// </summary>
        private InternalDefinition Share(ExternalDefinition external, ElementBinding binding)
        {
            var element = Document.Add(new SharedParameterElement { Name = external.Name, GuidValue = external.GUID });
            element.Definition = new InternalDefinition(external.Name, BuiltInParameter.INVALID, external.GetDataType()) { SharedId = element.Id };
            var storageType = external.GetDataType()?.TypeId?.Contains("string") == true ? StorageType.String : StorageType.Double;
            foreach (var target in Document.Elements.Where(e => e.Category != null && binding?.Categories.Contains(e.Category) == true).ToList())
                target.AddParameter(new Parameter(element.Definition, storageType) { IsShared = true, GUID = external.GUID });
            return element.Definition;
        }
    }
}
