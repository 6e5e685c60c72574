namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Represents a graph that handles drawing
    /// </summary>
    public interface IVisualGraph
    {
        /// <summary>
        /// Create a <c>String</c> that contains GraphViz DOT language of this graph
        /// </summary>
        /// <returns><c>String</c> that contains GraphViz DOT language of this graph</returns>
        string ToGraphViz();
    }
}
