using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Graph of the level components, linked where the system crosses levels.
    /// </summary>
    public class LevelComponentGraph : AdjacencyGraph<ILevelComponent, ILevelEdge>
    {
    }
}
