// Stand-in for Revit's Autodesk.Revit.DB.DefinitionBindingMapIterator: walks a binding map.
namespace Autodesk.Revit.DB
{
    public class DefinitionBindingMapIterator
    {
        private readonly IList<KeyValuePair<Definition, Binding>> _items;
        private int _index = -1;
        public DefinitionBindingMapIterator(IList<KeyValuePair<Definition, Binding>> items)
        {
            _items = items;
        }
        public Definition Key => _items[_index].Key;
        public object Current => _items[_index].Value;
        public bool MoveNext() => ++_index < _items.Count;
        public void Reset() => _index = -1;
    }
}
