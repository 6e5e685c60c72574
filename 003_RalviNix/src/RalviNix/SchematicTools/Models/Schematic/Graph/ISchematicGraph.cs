/*
 * Schematic graph contract: a vertex-and-edge list graph over schematic nodes that can write
 * itself as GraphViz DOT. It fills itself from a root through an adjacency retriever and node
 * builder for the named systems, then can be reshaped by a sequence of graph actions.
 */
using System;
using System.Collections.Generic;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Builder;
using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    /// <summary>
    /// Schematic graph
    /// </summary>
    public interface ISchematicGraph<TVertex> : IVertexAndEdgeListGraph<ISchematicNode, ISchematicEdge>, IVisualGraph
        where TVertex : IEquatable<TVertex>, ISchematicNode
    {
        IEnumerable<string> Systems { get; }

        void BuildGraph(IAdjacencyRetriever<TVertex> retrieveMethod, ISchematicNodeBuilder<TVertex> builder, TVertex root, IEnumerable<string> systems);

        void RunActions(IEnumerable<IGraphActions> actions);
    }
}
