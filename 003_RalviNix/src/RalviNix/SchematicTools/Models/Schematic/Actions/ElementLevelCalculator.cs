/*
 * Assigns a level to every node of a schematic graph from the Z elevation of its element, choosing
 * among active levels sorted highest first. Curve-based elements take the level of their input
 * connector, or of the curve start. A curve node with no outgoing edges gets an extra target node
 * on the start or end level when that level differs from its own. Every vertex is cast to
 * SchematicElementNode. The graph passed in is changed in place and then returned.
 */
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using ExportProperties;
using QuikGraph;
using System;
using System.Collections.Generic;
using System.Linq;
using Level = BranchRouting.Level;

namespace RalviNix.SchematicTools.Models.Schematic.Actions
{
    public class ElementLevelCalculator : IGraphActions
    {
        private readonly Document _document;
        private readonly IEnumerable<ILevel> _levels;

        public ElementLevelCalculator(Document document, IEnumerable<ILevel> levels)
        {
            _document = document;
            // The query is lazy, so it is re-run each time it is enumerated. The descending order
            // makes the first level at or below an elevation the nearest one beneath it.
            _levels = levels.Where(m => m.Active)
                            .OrderByDescending(m => m.Elevation);
        }

        public AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(AdjacencyGraph<ISchematicNode, ISchematicEdge> graph)
        {
            // The vertices are copied first because AddVerticesAndEdge below adds vertices while
            // the loop runs.
            foreach (var node in graph.Vertices.ToList())
            {
                var n = (SchematicElementNode)node;
                if (n.Element.Location is LocationCurve lc)
                {
                    var inputLevel = n.InputConnector != null ? CalculateLevel(n.InputConnector) : null;
                    // When no level matches, start and end fall back to an empty Level so that the
                    // Equals comparison below has an object to work with.
                    var startLevel = CalculateLevel(lc.Curve.Evaluate(0, normalized: true).Z) ?? new Level();
                    var endLevel = CalculateLevel(lc.Curve.Evaluate(1, normalized: true).Z) ?? new Level();
                    n.Level = inputLevel ?? startLevel;

                    // is last component in a chain - connect to upper or lower level depending on the end point
                    if (graph.OutDegree(n) == 0)
                    {
                        foreach (var level in new[] { startLevel, endLevel })
                        {
                            // Each of start and end that differs from the node's level yields its
                            // own new node, so up to two nodes can be added per chain end.
                            if (!level.Equals(n.Level))
                            {
                                var newTargetNode = ElementNodeAdapter.Create(n);
                                newTargetNode.Level = level;
                                // The node enters the graph only through AddVerticesAndEdge, so
                                // when no edge touches n, no node is added.
                                var edgeToClone = graph.Edges.FirstOrDefault(e => e.Target.Equals(n))  // incoming of generated node
                                                  ?? graph.Edges.FirstOrDefault(e => e.Source.Equals(n));  // have to use outgoing of an original node
                                if (edgeToClone != null)
                                {
                                    // The new edge runs from n to the new node and copies the Tag
                                    // and Connector of the chosen edge.
                                    var newEdge = new SchematicEdge(n, newTargetNode, edgeToClone.Tag)
                                    {
                                        Connector = edgeToClone.Connector,
                                    };
                                    graph.AddVerticesAndEdge(newEdge);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Elements without a location curve fall back to an empty Level when no
                    // elevation or level is found.
                    var nodeLevel = CalculateLevel(n.Element);
                    n.Level = nodeLevel ?? new Level();
                }
            }

            return graph;
        }

        private ILevel CalculateLevel(Element element)
        {
            var elevation = GetElevationForLevel(element);
            if (elevation == null)
            {
                return null;
            }

            return CalculateLevel(elevation.Value);
        }

        private ILevel CalculateLevel(IConnector connector)
        {
            return CalculateLevel(connector.Origin.Z);
        }

        private ILevel CalculateLevel(double elevation)
        {
            // With no active levels, every elevation maps to a new hidden, active level that keeps
            // its default elevation.
            if (!_levels.Any())
            {
                return new Level { Active = true, HideLevel = true };
            }

            // The walk goes from the top down and returns the first level within 0.001 of the
            // elevation, or at or below it. With levels 10 and 0, an elevation of 5 gives level 0,
            // and 9.9995 gives level 10.
            foreach (var level in _levels)
            {
                if (Math.Abs(level.Elevation - elevation) <= 0.001)
                {
                    return level;
                }
                if (level.Elevation <= elevation)
                {
                    return level;
                }
            }
            var min = _levels.Min(l => l.Elevation);
            // For example, with a lowest level of 0 and an elevation of -3, the result is a hidden
            // level at -1.
            if (elevation < min) // the element is below all visible levels - create a level below, but with HideLevel = true
            {
                return new Level
                {
                    Active = true,
                    Elevation = min - 1,
                    Name = ResourceHandler.GetAppStringByKeyOrDefault("UndefinedLevelSeedNameKeyOrDefaultValue", 
                                                                    "Level Above/Between/Below:"),
                    HideLevel = true
                };
            }
            return null;
        }

        private double? GetElevationForLevel(Element element)
        {
            // The order of preference is the midpoint of the bounding box in the active view, then
            // the location point, then the midpoint of the curve, then the fabrication part
            // origin. The result is null when none of these applies.
            var box = element.get_BoundingBox(element.Document.ActiveView);
            if (box != null)
            {
                return ((box.Max + box.Min) / 2).Z;
            }

            if (element.Location is LocationPoint locationPoint)
            {
                return locationPoint.Point.Z;
            }

            if (element.Location is LocationCurve lc)
            {
                return lc.Curve.Evaluate(0.5, normalized: true)?.Z;
            }

            if (element is FabricationPart fabricationPart)
            {
                return fabricationPart.Origin.Z;
            }
            return default;
        }
    }
}
