using System.Collections.Generic;
using Autodesk.Revit.DB;
using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Edge between schematic nodes
    /// </summary>
    public interface ISchematicEdge<out TVertex> : IEdge<TVertex>, ITagged<string>
    {
        /// <summary>
        /// Nodes merged into this edge between its source and target.
        /// </summary>
        IEnumerable<TVertex> MedianNodes { get; }

        ConnectorSize ConnectorSize { get; }

        Connector Connector { get; }

        /// <summary>
        /// Numeric direction value, kept apart from the vertex order.
        /// </summary>
        double Direction { get; }

        bool IsMainEdge { get; }
    }

    /// <summary>
    /// Edge between two schematic nodes, the form the graphs and their callers use.
    /// </summary>
    public interface ISchematicEdge : ISchematicEdge<ISchematicNode>
    {
    }
}
