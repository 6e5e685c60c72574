using System.Linq;
using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// The levels of a schematic, each holding the components laid out on it.
    /// </summary>
    public class LevelGraph : AdjacencyGraph<ISchematicLevel, Edge<ISchematicLevel>>
    {
        public ISchematicLevel this[ILevel level] => Vertices.First(v => v.Level.Equals(level));

        public bool ContainsLevel(ILevel level) => Vertices.Any(v => v.Level.Equals(level));
    }
}
