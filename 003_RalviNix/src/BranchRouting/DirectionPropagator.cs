/*
 * Assigns each reachable edge a turn value: starting from a synthetic edge that ends at the global
 * north node, it walks the graph depth-first and stores on every out-edge the rounded cosine
 * between the incoming edge's line and that out-edge's line. The document is kept but not read in
 * the shown code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using QuikGraph;
using App.Spreadsheets;
using ExportProperties;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models.Schematic.Actions;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace BranchRouting
{
    class DirectionPropagator : IGraphActions
    {
        private readonly Document _doc;
        private readonly ISchematicNode _globalNorthNode;

        public DirectionPropagator(Document d, ISchematicNode g)
        {
            _doc = d;
            _globalNorthNode = g;
        }

        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            var stack = new Stack<ISchematicEdge>();

            // The walk needs an incoming edge before the first real node, so this edge leads into
            // the north node and gives its out-edges a reference direction.
            var global_edge = new SchematicEdge(ElementNodeAdapter.A(_globalNorthNode as SchematicElementNode), _globalNorthNode, string.Empty);

            var visited = new HashSet<ISchematicEdge>();

            stack.Push(global_edge);

            while (stack.Count > 0)
            {
                var edge = stack.Pop();

                // Visited is keyed by edge, not by node, so a node reached by several edges has
                // its out-edges recomputed each time, and the last pass wins.
                if (!visited.Contains(edge))
                {
                    visited.Add(edge);

                    var line_one = TryCreateLineFromEdge(edge);

                    foreach (SchematicEdge outEdge in graph.OutEdges(edge.Target))
                    {
                        var line_two = TryCreateLineFromEdge(outEdge);

                        // The direction is set before the out-edge is popped, so it always
                        // reflects the edge the walk arrived on.
                        outEdge.Direction = GetAngleBetweenLines(line_one, line_two);

                        stack.Push(outEdge);
                    }
                }
            }

            return graph;
        }

        private double GetAngleBetweenLines(Line k, Line line)
        {
            if (k is null || line is null)
            {
                return -1;
            }

            // Revit line directions are unit vectors, so the dot product is the cosine: 1 when
            // parallel, 0 when perpendicular, -1 when opposite, rounded to five places.
            return Math.Round(k.Direction.DotProduct(line.Direction), 5);
        }

        private Line TryCreateLineFromEdge(ISchematicEdge k)
        {
            try
            {
                // Edges no longer than the short-curve tolerance yield null, and any exception
                // from line creation also yields null, so callers get -1 rather than a failure.
                if (GraphExtensions.NodeDistance(k.Source, k.Target) > RalviNix.SchematicTools.Application.ShortCurveTolerance)
                {
                    return Line.CreateBound(k.Source.LocationPoint, k.Target.LocationPoint);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
