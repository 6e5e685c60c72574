using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Edge for drawing a line between schematic components on separated levels
    /// </summary>
    public interface ILevelEdge : ITagged<ISchematicEdge>, IEdge<ILevelComponent>
    {
        /// <summary>
        /// Direction of the edge
        /// </summary>
        LevelEdgeDirection Direction { get; }
    }
}
