using System.Collections.Generic;
using System.Linq;
using App.Spreadsheets;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using ExportProperties;
using Numerics;
using QuikGraph;

namespace BranchRouting
{
    /// <summary>
    /// Adds a route node beside an accessory, reducer or equipment wherever a link crosses levels,
    /// so the special node keeps a partner on its own level.
    /// </summary>
    internal class AccessoryNodeInserter : IGraphActions
    {
        private readonly HashSet<TreeNodeType> routeNodeTypes = new HashSet<TreeNodeType>
            { TreeNodeType.PipeAccessory, TreeNodeType.DuctAccessory, TreeNodeType.ReducerFitting, TreeNodeType.MechanicalEquipment };

        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            var redundantNodes = new HashSet<ISchematicNode>();
            var redundantEdges = new HashSet<ISchematicEdge>();
            var edgesToRemove = new HashSet<ISchematicEdge>();

            // Changes are only collected here and applied after the loop, because the edge
            // collection must not change while it is enumerated.
            foreach (var edge in graph.Edges)
            {
                if (GraphExtensions.IsSameLevel(edge.Source, edge.Target)) continue;
                if (routeNodeTypes.Contains(edge.Target.NodeType))
                {
                    // The new node copies the other end but takes the special node's level and
                    // component id; when both ends are special, only the target is handled.
                    var newNode = ElementNodeAdapter.Create(edge.Source as SchematicElementNode);
                    newNode.Level = edge.Target.Level;
                    newNode.ComponentId = edge.Target.ComponentId;
                    newNode.NodeType = TreeNodeType.Route;
                    redundantNodes.Add(newNode);
                    edgesToRemove.Add(edge);
                    redundantEdges.Add(new SchematicEdge(edge.Source, newNode, edge.Tag));
                    redundantEdges.Add(new SchematicEdge(newNode, edge.Target, edge.Tag));
                }
                else if (routeNodeTypes.Contains(edge.Source.NodeType))
                {
                    var newNode = ElementNodeAdapter.Create(edge.Target as SchematicElementNode);
                    newNode.Level = edge.Source.Level;
                    newNode.ComponentId = edge.Source.ComponentId;
                    newNode.NodeType = TreeNodeType.Route;
                    redundantNodes.Add(newNode);
                    edgesToRemove.Add(edge);
                    redundantEdges.Add(new SchematicEdge(edge.Source, newNode, edge.Tag));
                    redundantEdges.Add(new SchematicEdge(newNode, edge.Target, edge.Tag));
                }
            }

            if (redundantNodes.Any()) graph.AddVertexRange(redundantNodes);
            if (redundantEdges.Any()) graph.AddEdgeRange(redundantEdges);

            if (edgesToRemove.Any()) edgesToRemove.ToList().ForEach(d => graph.RemoveEdge(d));

            return graph;
        }
    }
}
