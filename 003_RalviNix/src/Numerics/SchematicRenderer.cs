/*
 * Draws an already laid-out schematic through an ISchematicRender, bracketed by Start at the start
 * node's location and End. DrawSchematic builds a fresh edge router from the draw options, then
 * DrawGraph walks the graph depth-first from the start node. Edges within one level are routed and
 * drawn at once, each node is drawn with its shift and hiding decided from its edges and parent,
 * and edges between levels are queued and drawn last, left to right. Level lines close the
 * drawing, reaching past the rightmost node.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using App.Spreadsheets;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace Numerics
{
    internal partial class SchematicRenderer
    {
        /// <summary>
        /// Extra horizontal length added past the rightmost node for level lines, and the extra
        /// drop given to the lowest level line.
        /// </summary>
        private const double LevelLineMargin = 65d;
        private readonly RalviNix.SchematicTools.Managers.ISchematicRender renderer;
        /// <summary>
        /// Replaced on each DrawSchematic call; the drawing methods below read it, so they only
        /// work once that call has set it.
        /// </summary>
        private SchematicEdgeRouter edgeRouter;

        public SchematicRenderer(RalviNix.SchematicTools.Managers.ISchematicRender render)
        {
            renderer = render;
        }

        public void DrawSchematic(ElementGraph graph, ISchematicNode startElement, VisualSchematic schematic, RalviNix.SchematicTools.Models.SchematicDrawOptions drawOptions)
        {
            edgeRouter = new SchematicEdgeRouter(drawOptions);

            Dictionary<ISchematicNode, Point> nodes = schematic.NodeLocations;
            Dictionary<ILevel, double> levelLocation = schematic.LevelsOffset;
            // Throws KeyNotFoundException if the start node has no location; Start has to run
            // before any node, edge or level line is rendered.
            renderer.Start(nodes[startElement], drawOptions);
            DrawGraph(graph, startElement, nodes);
            // Line length is the largest node X plus the margin, e.g. a rightmost node at X 400
            // gives 465.
            double length = nodes.Max(kv => kv.Value.X) + LevelLineMargin;
            DrawLevelLines(levelLocation, length);

            renderer.End();
        }

        private void DrawCrossingEdge(ISchematicEdge edge, Point source, Point target)
        {
            // Routed before the vertical check, so a vertical crossing edge keeps this
            // crossing-aware path but gets the normal black styling.
            var path = edgeRouter.RouteWithCrossings(edge, source, target);
            if (source.X.IsAlmostEqual(target.X))
            {
                RenderEdgePath(edge, path, source, target);
                return;
            }

            // Non-vertical crossing edges get a thin salmon line whose tooltip lists the median
            // node ids, comma-separated, after the ElementId label.
            System.Windows.Media.SolidColorBrush stroke = System.Windows.Media.Brushes.Salmon;
            int strokeThickness = 1;
            var ShapePathRef1 = new System.Windows.Shapes.Path
            {
                Stroke = stroke,
                StrokeThickness = strokeThickness,
                Data = path,
                ToolTip = RalviNix.SchematicTools.Properties.Resources.ElementId + ": " + string.Join(",", edge.MedianNodes.Select(x => x.Id)),
                Tag = edge.MedianNodes
            };
            renderer.RenderEdge(edge, source, target, ShapePathRef1);
        }

        private void DrawEdge(ISchematicEdge edge, Point source, Point target)
        {
            System.Windows.Media.PathGeometry path;
            // Branch order picks the route: straight edges first, then a tee-branch source, then a
            // loop branch at either end, else a side step with arrows; a tee-branch source that
            // also meets a loop branch still gets the side step.
            if (source.Y.IsAlmostEqual(target.Y) || source.X.IsAlmostEqual(target.X))
            {
                path = edgeRouter.RouteEdge(edge, source, target);
            }
            else if (edge.Source.NodeType == TreeNodeType.TeeBranch)
            {
                path = edgeRouter.RouteSideStep(edge, source, target);
            }
            else if (edge.Source.NodeType == TreeNodeType.LoopBranch ||
                    edge.Target.NodeType == TreeNodeType.LoopBranch)
            {
                path = edgeRouter.RouteElbow(edge, source, target);
            }
            else
            {
                path = edgeRouter.RouteSideStepWithArrows(edge, source, target);
            }
            RenderEdgePath(edge, path, source, target);
        }

        private void RenderEdgePath(ISchematicEdge edge, System.Windows.Media.PathGeometry path, Point source, Point target)
        {
            bool IsMainRoute = edge.Source.IsOnMainRoute && edge.Target.IsOnMainRoute;
            System.Windows.Media.SolidColorBrush stroke = System.Windows.Media.Brushes.Black;
            // Thicker stroke only when both ends lie on the main route.
            double strokeThickness = IsMainRoute ? 4 : 3;
            var ShapePathRef2 = new System.Windows.Shapes.Path
            {
                Stroke = stroke,
                StrokeThickness = strokeThickness,
                Data = path,
                ToolTip = edge.ToString(),
                Tag = edge.MedianNodes
            };
            // Any excluded median node turns the line into a dash pattern of 2 with round caps.
            if (GraphExtensions.HasExcludedMedianNode(edge))
            {
                ShapePathRef2.StrokeDashArray = new System.Windows.Media.DoubleCollection(new List<double> { 2 });
                ShapePathRef2.StrokeDashCap = System.Windows.Media.PenLineCap.Round;
            }
            renderer.RenderEdge(edge, source, target, ShapePathRef2);
        }

        private void DrawNode(ISchematicNode node, Point nodePoint, bool collectedByChildren, bool hiddenNode)
        {
            if (collectedByChildren)
            {
                // Nodes that start a condensed branch are shifted 20 units right; Y is unchanged.
                nodePoint = new Point(nodePoint.X + 20, nodePoint.Y);
            }
            renderer.RenderNode(node, nodePoint, hiddenNode);
        }

        private void DrawLevelLines(Dictionary<ILevel, double> levels, double offset)
        {
            // Ordered by offset ascending, so the last index holds the largest offset.
            List<ILevel> levelList = levels.OrderBy(x => x.Value).Select(x => x.Key).ToList();
            for (int i = 0; i < levels.Count; i++)
            {
                ILevel level = levelList[i];
                // Hidden levels are skipped but still take their index, so if the last level is
                // hidden no line gets the extra margin.
                if (level is BranchRouting.HideableLevel && (level as BranchRouting.HideableLevel).HideLevel)
                {
                    continue;
                }
                // Only the line at the largest offset drops by the margin: offsets 0, 120 and 240
                // draw lines at Y 0, 120 and 305.
                double ydiff = i == levels.Count - 1 ? LevelLineMargin : 0;
                Point pointEnd = new Point(0, levels[level] + ydiff);
                renderer.RenderLevelLine(level.Name, offset, pointEnd);
            }
        }

        private void DrawGraph(QuikGraph.IVertexAndEdgeListGraph<ISchematicNode, ISchematicEdge> graph, ISchematicNode root, Dictionary<ISchematicNode, Point> nodes)
        {
            var jumpedEdges = new List<PlacedEdge>();
            // An explicit stack keeps the depth-first walk from recursing; visits are keyed by
            // parent and node, so a node reached from two parents is processed twice, drawing it
            // and its same-level edges again.
            var stack = new Stack<NodeVisit>();
            stack.Push(new NodeVisit(null, root));
            var visited = new HashSet<NodeVisit>();
            while (stack.Count > 0)
            {
                var next = stack.Pop();
                if (!visited.Contains(next))
                {
                    visited.Add(next);
                    var current = next.Node;
                    bool leafish = true;
                    int outDegree = graph.OutDegree(current);
                    for (int j = 0; j < outDegree; j++)
                    {
                        var edge = graph.OutEdge(current, j);
                        // Edges with an unplaced end are neither drawn nor followed, though
                        // outDegree still counts them.
                        if (nodes.ContainsKey(edge.Source) && nodes.ContainsKey(edge.Target))
                        {
                            // The target is pushed for both same-level and cross-level edges, so
                            // the walk continues across levels.
                            stack.Push(new NodeVisit(current, edge.Target));
                            var sourcePoint = nodes[edge.Source];
                            var targetPoint = nodes[edge.Target];
                            if (GraphExtensions.IsSameLevel(edge.Source, edge.Target))
                            {
                                DrawEdge(edge, sourcePoint, targetPoint);
                                bool equalPoint = sourcePoint.X.IsAlmostEqual(targetPoint.X);
                                equalPoint |= sourcePoint.Y.IsAlmostEqual(targetPoint.Y);
                                // leafish stays true only while every same-level edge is straight,
                                // sharing X or Y; cross-level edges do not affect it.
                                leafish &= equalPoint;
                            }
                            else
                            {
                                jumpedEdges.Add(new PlacedEdge(edge, sourcePoint, targetPoint));
                            }
                        }
                    }

                    // A node with a bent same-level edge and more than one outgoing edge is drawn
                    // shifted right.
                    bool condenseStart = !leafish && outDegree > 1;
                    bool hideNode = false;
                    if (next.Parent != null)
                    {
                        // A node sharing its parent's X is hidden, while the root has no parent
                        // and is always shown; the parent has a location because the edge that
                        // pushed this visit passed the check above.
                        hideNode = nodes[current].X.IsAlmostEqual(nodes[next.Parent].X);
                    }
                    // Plumbing fixtures are never hidden.
                    bool condenseEnd = hideNode && !(current.NodeType == TreeNodeType.PlumbingFixture);

                    DrawNode(current, nodes[current], condenseStart, condenseEnd);
                }
            }
            // Cross-level edges are drawn after every node, ordered by source X; ties keep
            // discovery order because OrderBy is stable.
            foreach (var item in jumpedEdges.OrderBy(x => x.SourPoint.X))
            {
                DrawCrossingEdge(item.Edge, item.SourPoint, item.TargetPoint);
            }
        }
    }
}
