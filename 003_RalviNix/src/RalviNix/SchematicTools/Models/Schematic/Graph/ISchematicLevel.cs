/*
 * The part of a schematic on one level: its own adjacency graph, root node and level. It takes
 * level components and lets callers read or shift a node's rank.
 */
using System;
using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Schematic contents on a level
    /// </summary>
    public interface ISchematicLevel : IEquatable<ISchematicLevel>
    {
        AdjacencyGraph<ISchematicNode, ISchematicEdge> InternalGraph { get; }

        ISchematicNode Root { get; }

        ILevel Level { get; }

        void AddComponent(ILevelComponent component);

        int Rank(ISchematicNode node);

        void ShiftNode(ISchematicNode node, int rank);
    }
}
