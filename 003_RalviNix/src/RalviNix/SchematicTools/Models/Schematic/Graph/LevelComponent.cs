using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Connected part of the graph lying on one level, entered at its root. Components are equal
    /// when their component ids are.
    /// </summary>
    public class LevelComponent : ILevelComponent
    {
        public LevelComponent(ISchematicNode root)
        {
            Root = root;
        }

        public int ComponentId => Root.ComponentId;
        public ILevel Level => Root.Level;
        public AdjacencyGraph<ISchematicNode, ISchematicEdge> InternalGraph { get; } = new AdjacencyGraph<ISchematicNode, ISchematicEdge>();
        public ISchematicNode Root { get; }
        public ISchematicNode Parent { get; set; }

        public bool Equals(ILevelComponent other) => other != null && other.ComponentId == ComponentId;
        public override bool Equals(object obj) => Equals(obj as ILevelComponent);
        public override int GetHashCode() => ComponentId;
    }
}
