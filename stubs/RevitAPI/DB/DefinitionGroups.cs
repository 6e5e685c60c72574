// Stand-in for Revit's Autodesk.Revit.DB.DefinitionGroups: the groups of a shared parameter file.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class DefinitionGroups : IEnumerable<DefinitionGroup>
    {
        private readonly DefinitionFile _file;
        private readonly List<DefinitionGroup> _groups = new List<DefinitionGroup>();
        internal DefinitionGroups(DefinitionFile file)
        {
            _file = file;
        }
        public int Size => _groups.Count;
        public DefinitionGroup this[string name] => _groups.FirstOrDefault(g => g.Name == name);
        internal DefinitionGroup AddGroup(string name)
        {
            var group = new DefinitionGroup(name, _file);
            _groups.Add(group);
            return group;
        }
        public DefinitionGroup Create(string name)
        {
            var group = AddGroup(name);
            _file.Save();
            return group;
        }
        public IEnumerator<DefinitionGroup> GetEnumerator() => _groups.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
