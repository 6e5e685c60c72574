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
    }
}
