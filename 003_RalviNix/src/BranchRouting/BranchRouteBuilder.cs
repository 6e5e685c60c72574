/*
 * Rewrites the branch's out-edges into a chain. It walks a snapshot of the vertices and picks
 * nodes placed by a LocationCurve whose type is Branch. Each one's out-edges are ordered by level
 * difference, then distance. Each target is then threaded onto a chain that starts at the node. A
 * target that is a leaf duct or pipe accessory is attached directly. Any other target gets a new
 * route-point copy of the node at the target's level, which sits between the chain and that
 * target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Spreadsheets;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using ExportProperties;
using QuikGraph;

namespace BranchRouting
{
    internal class BranchRouteBuilder : IGraphActions
    {
        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            // The vertex list is copied because route points are added during the loop, so
            // vertices added in this pass are not revisited.
            var verticies = graph.Vertices.ToList();
            foreach (var node in verticies)
            {
                if (node.Location is Autodesk.Revit.DB.LocationCurve &&
                    node.NodeType == TreeNodeType.Branch)
                {
                    if (node is SchematicElementNode elementNode) elementNode.NodeType = TreeNodeType.Route;

                    // Out-edges are copied before the graph is edited, since edges are removed and
                    // added while iterating.
                    var outEdges = graph.OutEdges(node).ToArray();
                    ISchematicNode from = node;
                    // Targets closest in elevation come first, with ties broken by distance. For
                    // example, targets 0 and 3 units of elevation away are chained in that order.
                    var edges = outEdges.OrderBy(outEdge => Math.Abs(node.Level.Elevation - outEdge.Target.Level.Elevation))
                        .ThenBy(outEdge => GraphExtensions.NodeDistance(outEdge.Target, node)).ToList();
                    foreach (var edge in edges)
                    {
                        // A target with no out-edges is the end of its path, so the chain can end
                        // there without an intermediate route point.
                        if ((edge.Target.NodeType == TreeNodeType.DuctAccessory || edge.Target.NodeType == TreeNodeType.PipeAccessory) && graph.OutDegree(edge.Target) == 0)
                        {
                            graph.RemoveEdge(edge);
                            // The accessory keeps the original tag, and the chain head moves onto
                            // it, so later targets hang off the accessory.
                            var newedge = new LineBranch(from, edge.Target, edge.Tag) { Direction = 1, Connector = edge.Connector, MedianNodes = new List<ISchematicNode>() { ElementNodeAdapter.Create(node as SchematicElementNode) } };
                            graph.AddEdge(newedge);
                            from = edge.Target;
                        }
                        else
                        {
                            var routePoint = ElementNodeAdapter.Create(node as SchematicElementNode);
                            routePoint.Level = edge.Target.Level;
                            var isLast = edge.Equals(edges.Last());
                            // Only the final route point becomes a Branch. Earlier ones are
                            // Clusters that lead on to the next link.
                            routePoint.NodeType = isLast ? TreeNodeType.Branch : TreeNodeType.Cluster;
                            graph.AddVertex(routePoint);

                            // The chain link has an empty tag. The original tag and median nodes
                            // move to the following route-point-to-target edge.
                            var newedge = new LineBranch(from, routePoint, string.Empty) { Direction = 1, Connector = edge.Connector, MedianNodes = new List<ISchematicNode>() { ElementNodeAdapter.Create(node as SchematicElementNode) } };
                            graph.AddEdge(newedge);
                            graph.RemoveEdge(edge);
                            var nextEdge = new SchematicEdge(routePoint, edge.Target, edge.Tag)
                                {Connector = edge.Connector, Direction = 0, MedianNodes = edge.MedianNodes};
                            graph.AddEdge(nextEdge);
                            from = routePoint;
                        }
                    }
                }
            }
            return graph;
        }
    }
}
