/*
 * Rebuilds the graph so no edge skips over a level. Each edge whose endpoints are on the same
 * level is copied unchanged. Each edge that crosses levels is replaced by a chain running through
 * a new transition node for every configured level between its two ends. Vertices that sit on no
 * edge are not carried into the new graph.
 */
using System.Collections.Generic;
using System.Linq;
using QuikGraph;
using App.Spreadsheets;
using ExportProperties;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace BranchRouting
{
    class LevelSplitter : IGraphActions
    {
        private readonly IEnumerable<ILevel> _levels;

        public LevelSplitter(IEnumerable<ILevel> l)
        {
            _levels = l;
        }

        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            var newGraph = new AdjacencyGraph<ISchematicNode, ISchematicEdge>();

            foreach (var edge in graph.Edges)
            {
                if (GraphExtensions.IsSameLevel(edge.Source, edge.Target))
                {
                    newGraph.AddVerticesAndEdge(edge);
                }
                else
                {
                    // When no configured level lies between the two elevations, the original edge
                    // is kept as is.
                    var levels = _levels.Where(l => l.Elevation.IsBetween(edge.Source.Level.Elevation, edge.Target.Level.Elevation)).ToList();
                    if (!levels.Any())
                    {
                        newGraph.AddVerticesAndEdge(edge);
                        continue;
                    }

                    // Levels are ordered from the source toward the target, so the chain runs in
                    // the edge's own direction whether it rises or falls. For example, with the
                    // source at 0, the target at 9 and levels at 3 and 6, the result is source to
                    // 3, 3 to 6, and 6 to target.
                    var sortOperator = edge.Source.Level.Elevation < edge.Target.Level.Elevation ? levels.OrderBy(l => l.Elevation) : levels.OrderByDescending(l => l.Elevation);

                    var visitedNode = edge.Source;

                    foreach (var level in sortOperator)
                    {
                        // Each transition node is built from the previous node in the chain and
                        // keeps that node's index, then takes the crossed level.
                        var levelEndPoint = ElementNodeAdapter.A(visitedNode as SchematicElementNode);
                        levelEndPoint.Level = level;
                        levelEndPoint.NodeIndex = visitedNode.NodeIndex;
                        levelEndPoint.IsLevelTransition = true;

                        var levelEdge = new SchematicEdge(visitedNode, levelEndPoint, edge.Tag) { IsMainEdge = edge.IsMainEdge };

                        newGraph.AddVerticesAndEdge(levelEdge);

                        visitedNode = levelEndPoint;
                    }

                    // The final segment closes the chain to the real target, with the original tag
                    // and main-edge flag copied onto it.
                    var newEdge = new SchematicEdge(visitedNode, edge.Target, edge.Tag) { IsMainEdge = edge.IsMainEdge };

                    newGraph.AddVerticesAndEdge(newEdge);
                }
            }

            return newGraph;
        }
    }
}
