/*
 * Builds a new routing graph from the input by inserting Route-type nodes. Execute copies every
 * vertex, then copies each edge either unchanged or split in two through a new elbow node. Any
 * original vertex left with more than three outgoing edges is then passed to EdgeTransform, which
 * replaces that fan with nested chains built by the CreateNodesAndNewLinks overloads. Unsplit
 * edges and all original vertices are the same objects as in the input graph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Spreadsheets;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using ExportProperties;
using QuikGraph;

namespace BranchRouting
{
    class RouteBuilder : IGraphActions
    {
        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            // A separate graph means the loops over the input's Vertices and Edges never see the
            // nodes and edges added here.
            var graph1 = new AdjacencyGraph<ISchematicNode, ISchematicEdge>();

            // Copy initial vertices
            foreach (var v in graph.Vertices)
            {
                graph1.AddVertex(v);
            }

            // Copy updated edges
            foreach (var e in graph.Edges)
            {
                // Candidate edges end at a tee branch, at a transition part, or at a node with
                // exactly three outgoing edges in the input graph.
                if (e.Target.NodeType == TreeNodeType.TeeBranch || e.Target.PartType == PartType.Transition
                    || graph.OutDegree(e.Target) == 3)
                {
                    // The edge is split only if its source has two or more outgoing edges, or if
                    // its two ends are on different levels.
                    if (graph.OutDegree(e.Source) >= 2
                        || !GraphExtensions.IsSameLevel(e.Target, e.Source))
                    {
                        var elbowNode = ElementNodeAdapter.Create(e.Target as SchematicElementNode);
                        elbowNode.NodeType = TreeNodeType.Route;
                        graph1.AddVertex(elbowNode);

                        // The first leg keeps the original Direction and main flag, and the leg
                        // into the target gets Direction 0. For example, S→T with Direction 1
                        // becomes S→R (1) and R→T (0).
                        var firstEdge = new SchematicEdge(e.Source, elbowNode, e.Tag)
                        {
                            IsMainEdge = e.IsMainEdge,
                            Direction = e.Direction
                        };
                        graph1.AddEdge(firstEdge);

                        var secondEdge = new SchematicEdge(elbowNode, e.Target, e.Tag)
                        {
                            IsMainEdge = e.IsMainEdge,
                            Direction = 0
                        };
                        graph1.AddEdge(secondEdge);
                        // This skips the copy below, so the original edge is replaced rather than
                        // duplicated.
                        continue;
                    }
                }

                graph1.AddEdge(e);
            }

            // Only input vertices are checked, but their out-degree is counted in the new graph
            // after the splits.
            foreach (var vertex in graph.Vertices)
            {
                if (graph1.OutEdges(vertex).Count() > 3)
                {
                    EdgeTransform(graph1, vertex);
                }
            }

            return graph1;
        }

        private void EdgeTransform(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph1, ISchematicNode node)
        {
            var outEdges = graph1.OutEdges(node);
            var edgeCount = outEdges.Count();

            // Three or fewer edges are rejected with the localized ElementCountError message;
            // Execute calls this only with more than three.
            if (edgeCount <= 3)
            {
                throw new Exception(Localizer.ElementCountError);
            }

            // Sorted from lowest to highest target Z, and materialized with ToList before any
            // RemoveEdge call changes the node's adjacency.
            var descendingOrderedEdges = outEdges
                .OrderBy(x => x.Target.LocationPoint.Z)
                .ToList();

            // Example with 5 edges (targets T0..T4 by rising Z): middle is 2 and last is 4. T0
            // gets route R0, and then R1 links to R0 and T1. Mirroring that, R4 is built and then
            // R3 links to R4 and T3. Finally Rm links to T2, R3 and R1.
            var middle = edgeCount / 2;
            int last = edgeCount - 1;

            //First Element
            graph1.RemoveEdge(descendingOrderedEdges[0]);
            var prevEdge = this.CreateNodesAndNewLinks(graph1, node,
                descendingOrderedEdges[0].Target, 1, 0, descendingOrderedEdges[0].Tag);

            for (int i = 1; i < middle; i++)
            {
                graph1.RemoveEdge(prevEdge);
                graph1.RemoveEdge(descendingOrderedEdges[i]);

                prevEdge = this.CreateNodesAndNewLinks(graph1, node,
                    prevEdge.Target, descendingOrderedEdges[i].Target, descendingOrderedEdges[i].Tag);
            }

            graph1.RemoveEdge(descendingOrderedEdges[last]);
            var prevEdge2 = this.CreateNodesAndNewLinks(graph1, node,
                descendingOrderedEdges[last].Target, 1, 0, descendingOrderedEdges[last].Tag);

            // This mirrors the lower loop, walking down from the highest target and stopping above
            // middle. With 4 edges (middle 2, last 3) it does not run.
            for (int i = last - 1; i > middle; i--)
            {
                graph1.RemoveEdge(prevEdge2);
                graph1.RemoveEdge(descendingOrderedEdges[i]);

                prevEdge2 = this.CreateNodesAndNewLinks(graph1, node,
                    prevEdge2.Target, descendingOrderedEdges[i].Target, descendingOrderedEdges[i].Tag);
            }

            graph1.RemoveEdge(prevEdge2);
            graph1.RemoveEdge(prevEdge);
            graph1.RemoveEdge(descendingOrderedEdges[middle]);

            // All original out edges and both chain links have been removed, so this joining node
            // becomes the only outgoing edge of node.
            this.CreateNodesAndNewLinks(graph1, node,
                descendingOrderedEdges[middle].Target, prevEdge2.Target, prevEdge.Target, descendingOrderedEdges[middle].Tag);
        }

        /// <summary>
        /// Puts a new Route node, built from targetHeader, between sourceNode and targetHeader.
        /// Both legs are main and use the given Direction values. It returns the source-side leg so
        /// the caller can remove it later.
        /// </summary>
        private ISchematicEdge CreateNodesAndNewLinks(
            AdjacencyGraph<ISchematicNode, ISchematicEdge> graph1,
            ISchematicNode sourceNode,
            ISchematicNode targetHeader,
            double sourceMainValue,
            double targetHeaderMainValue,
            string tag)
        {
            var myNativeNode = ElementNodeAdapter.Create(targetHeader as SchematicElementNode);
            myNativeNode.NodeType = TreeNodeType.Route;
            graph1.AddVertex(myNativeNode);

            var edge1 = new SchematicEdge(sourceNode, myNativeNode, tag)
            {
                IsMainEdge = true,
                Direction = sourceMainValue
            };
            graph1.AddEdge(edge1);

            var edge2 = new SchematicEdge(myNativeNode, targetHeader, tag)
            {
                IsMainEdge = true,
                Direction = targetHeaderMainValue
            };
            graph1.AddEdge(edge2);

            return edge1;
        }

        /// <summary>
        /// Chain step: the new Route node is built from targetHeader2. sourceNode links to it, and
        /// it links on to targetHeader with Direction 1 and to targetHeader2 with Direction 0. It
        /// returns the source-side edge.
        /// </summary>
        private ISchematicEdge CreateNodesAndNewLinks(
            AdjacencyGraph<ISchematicNode, ISchematicEdge> graph1,
            ISchematicNode sourceNode,
            ISchematicNode targetHeader,
            ISchematicNode targetHeader2,
            string tag)
        {
            var myNativeNode = ElementNodeAdapter.Create(targetHeader2 as SchematicElementNode);
            myNativeNode.NodeType = TreeNodeType.Route;
            graph1.AddVertex(myNativeNode);

            var edge1 = new SchematicEdge(sourceNode, myNativeNode, tag)
            {
                IsMainEdge = true,
                Direction = 1
            };

            graph1.AddEdge(edge1);

            var edge2 = new SchematicEdge(myNativeNode, targetHeader, tag)
            {
                IsMainEdge = true,
                Direction = 1
            };
            graph1.AddEdge(edge2);

            //Last
            edge2 = new SchematicEdge(myNativeNode, targetHeader2, tag)
            {
                IsMainEdge = true,
                Direction = 0
            };
            graph1.AddEdge(edge2);

            return edge1;
        }

        /// <summary>
        /// Joining step: the new Route node, built from targetHeader, links to targetHeader with
        /// Direction 1 and to the two chain heads with Direction 0.
        /// </summary>
        private void CreateNodesAndNewLinks(
            AdjacencyGraph<ISchematicNode, ISchematicEdge> graph1,
            ISchematicNode sourceNode,
            ISchematicNode targetHeader,
            ISchematicNode targetHeader2,
            ISchematicNode targetHeader3,
            string tag)
        {
            var myNativeNode = ElementNodeAdapter.Create(targetHeader as SchematicElementNode);
            myNativeNode.NodeType = TreeNodeType.Route;
            graph1.AddVertex(myNativeNode);

            var edge1 = new SchematicEdge(sourceNode, myNativeNode, tag)
            {
                IsMainEdge = true,
                Direction = 1
            };

            graph1.AddEdge(edge1);

            var edge2 = new SchematicEdge(myNativeNode, targetHeader, tag)
            {
                IsMainEdge = true,
                Direction = 1
            };

            graph1.AddEdge(edge2);

            edge2 = new SchematicEdge(myNativeNode, targetHeader2, tag)
            {
                IsMainEdge = true,
                Direction = 0
            };
            graph1.AddEdge(edge2);

            //Last
            edge2 = new SchematicEdge(myNativeNode, targetHeader3, tag)
            {
                IsMainEdge = true,
                Direction = 0
            };
            graph1.AddEdge(edge2);
        }

        /// <summary>
        /// Depth-first search from the edge target that returns the elevation of the first
        /// unvisited node whose Level differs from the start node's Level. Which node is found
        /// depends on out-edge order. If no node differs, the start node's own elevation is
        /// returned.
        /// </summary>
        private double FindNodesElevationAfterLevelChange(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph1, ISchematicEdge edge)
        {
            var treeNodeElements = edge.Target;

            var nextNodes = new Stack<ISchematicNode>();
            var visitedNodes = new HashSet<ISchematicNode>();

            nextNodes.Push(treeNodeElements);
            visitedNodes.Add(treeNodeElements);

            while (nextNodes.Count > 0)
            {
                var currentNode = nextNodes.Pop();

                foreach (var nextEdge in graph1.OutEdges(currentNode))
                {
                    if (!visitedNodes.Contains(nextEdge.Target))
                    {
                        if (nextEdge.Target.Level != treeNodeElements.Level)
                        {
                            return nextEdge.Target.Level.Elevation;
                        }

                        nextNodes.Push(nextEdge.Target);
                        visitedNodes.Add(nextEdge.Target);
                    }
                }
            }

            return treeNodeElements.Level.Elevation;
        }

        /// <summary>
        /// Depth-first search from the edge source, including the source itself, that returns the Z
        /// of the first popped node lying more than 0.01 from the target's Z. If no such node
        /// exists, the target's Z is returned.
        /// </summary>
        private double FindElevationOfNextParallelNode(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph1, ISchematicEdge edge)
        {
            var targetNode = edge.Target;
            var sourceNode = edge.Source;

            var nextNodes = new Stack<ISchematicNode>();
            var visitedNodes = new HashSet<ISchematicNode>();

            nextNodes.Push(sourceNode);
            visitedNodes.Add(sourceNode);

            while (nextNodes.Count > 0)
            {
                var currentNode = nextNodes.Pop();

                var difference = System.Math.Abs(currentNode.LocationPoint.Z - targetNode.LocationPoint.Z);
                if (difference > 0.01)
                {
                    return currentNode.LocationPoint.Z;
                }

                foreach (var nextEdge in graph1.OutEdges(currentNode))
                {
                    if (!visitedNodes.Contains(nextEdge.Target))
                    {
                        visitedNodes.Add(nextEdge.Target);
                        nextNodes.Push(nextEdge.Target);
                    }
                }
            }

            return targetNode.LocationPoint.Z;
        }
    }
}
