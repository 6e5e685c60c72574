// Stand-in for Revit's Autodesk.Revit.DB.Definitions: the definitions of a group.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class Definitions : IEnumerable<Definition>
    {
        private readonly DefinitionFile _file;
        private readonly List<Definition> _items = new List<Definition>();
        internal Definitions(DefinitionFile file)
        {
            _file = file;
        }
        public int Size => _items.Count;
        public Definition this[string name] => _items.FirstOrDefault(d => d.Name == name);
        internal void AddLoaded(Definition definition) => _items.Add(definition);
        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            var definition = new ExternalDefinition(options.Name, options.GUID == Guid.Empty ? Guid.NewGuid() : options.GUID, options.Type) { Description = options.Description, Visible = options.Visible };
            _items.Add(definition);
            _file.Save();
            return definition;
        }
        public IEnumerator<Definition> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
