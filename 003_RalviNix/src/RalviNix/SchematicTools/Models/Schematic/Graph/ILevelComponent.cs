using System;
using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Component of schematic on a level
    /// </summary>
    public interface ILevelComponent : IEquatable<ILevelComponent>
    {
        /// <summary>
        /// Level Component's Index
        /// </summary>
        int ComponentId { get; }

        /// <summary>
        /// Level that the component resides on
        /// </summary>
        ILevel Level { get; }

        /// <summary>
        /// Contents
        /// </summary>
        AdjacencyGraph<ISchematicNode, ISchematicEdge> InternalGraph { get; }

        /// <summary>
        /// Source node
        /// </summary>
        ISchematicNode Root { get; }

        /// <summary>
        /// Parent node of the source node
        /// </summary>
        ISchematicNode Parent { get; }
    }
}
