using System;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Models;

namespace App.Spreadsheets
{
    internal class BranchSuccessorSelector : global::Numerics.IEdgeConverter<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode, RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge>
    {
        /// <summary>
        /// Picks which successors to follow from a group of edges sharing one source: all of them
        /// at a tee branch, otherwise a single one.
        /// </summary>
        public System.Collections.Generic.IEnumerable<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode> ToVertices(System.Collections.Generic.IEnumerable<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge> edges)
        {
            // Only the first edge's source is read, so every edge in the group is assumed to start
            // at the same node.
            RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode schematicNode = edges.FirstOrDefault<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge>()?.Source;
            if (schematicNode != null && schematicNode.NodeType == RalviNix.SchematicTools.Models.TreeNodeType.TeeBranch)
            {
                return edges.Select<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge, RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode>((Func<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge, RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode>)(edge => edge.Target));
            }

            // Descending order on a boolean puts main edges first; OrderBy is stable, so among
            // equals the original edge order decides. First throws on an empty sequence, so
            // callers must not pass no edges.
            RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge target = edges.OrderByDescending<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge, bool>((Func<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge, bool>)(edge => edge.IsMainEdge)).First<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicEdge>();
            return (IEnumerable<RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode>)new RalviNix.SchematicTools.Models.Schematic.Graph.ISchematicNode[1]
            {
                target.Target
            };
        }
    }
}
