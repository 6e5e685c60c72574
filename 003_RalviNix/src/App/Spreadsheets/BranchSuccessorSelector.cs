/*
 * Chooses which successor nodes to follow from a node's outgoing edges: a tee branch fans out to
 * every target, and any other node continues along one edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Models;
using Numerics;

namespace App.Spreadsheets
{
    internal class BranchSuccessorSelector : IEdgeConverter<ISchematicNode, ISchematicEdge>
    {
        public IEnumerable<ISchematicNode> ToVertices(IEnumerable<ISchematicEdge> edges)
        {
            ISchematicNode schematicNode = edges.FirstOrDefault()?.Source;
            if (schematicNode != null && schematicNode.NodeType == TreeNodeType.TeeBranch)
            {
                return edges.Select(edge => edge.Target);
            }

            // Descending order puts true first, so the first main edge wins, otherwise the first
            // edge; empty input throws here.
            ISchematicEdge target = edges.OrderByDescending(edge => edge.IsMainEdge).First();
            return new ISchematicNode[]
            {
                target.Target
            };
        }
    }
}
