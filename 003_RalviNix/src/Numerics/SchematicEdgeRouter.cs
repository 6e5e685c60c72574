using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using App.Spreadsheets;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Geometry;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using Point = System.Windows.Point;

namespace Numerics
{
    /// <summary>
    /// A helper class for determining path geometry of an edge.
    /// </summary>
    internal class SchematicEdgeRouter
    {
        /// <summary>
        /// The default number of decimal places used for line precision.
        /// </summary>
        public const int DefaultPrecision = 5;

        /// <summary>
        /// The spacing used for side steps and for the gaps where edges cross drawn lines.
        /// </summary>
        public const int LaneSpacing = 20;

        /// <summary>
        /// The <see cref="SchematicDrawOptions" /> reference for making property lookups.
        /// </summary>
        private readonly RalviNix.SchematicTools.Models.SchematicDrawOptions _drawOptions;

        /// <summary>
        /// A list of all the drawn lines.
        /// </summary>
        private readonly IList<RalviNix.SchematicTools.Models.Geometry.Line> _drawnLines;

        /// <summary>
        /// The source node of the most recently routed edge.
        /// </summary>
        private ISchematicNode _lastSource;

        /// <summary>
        /// Alternates to decide whether flow arrows are left out of the next figure.
        /// </summary>
        private bool _isBackwards;

        /// <summary>
        /// Initializes a new instance of the <see cref="SchematicEdgeRouter"/> class.
        /// </summary>
        /// <param name="drawOptions">The draw options.</param>
        public SchematicEdgeRouter(RalviNix.SchematicTools.Models.SchematicDrawOptions drawOptions)
        {
            this._drawOptions = drawOptions;
            this._drawnLines = new List<RalviNix.SchematicTools.Models.Geometry.Line>();
        }

        /// <summary>
        /// Gets the path geometry of an edge drawn as a single straight figure.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <param name="first">The first position.</param>
        /// <param name="second">The second position.</param>
        /// <returns>
        /// The path geometry.
        /// </returns>
        public PathGeometry RouteEdge(ISchematicEdge edge, Point first, Point second)
        {
            // The flag flips only when the source changes, so every edge from one source shares
            // the same arrow setting.
            if (!edge.Source.Equals(this._lastSource))
            {
                this._lastSource = edge.Source;
                this._isBackwards = !this._isBackwards;
            }

            var pathFigure = CreateFigure(edge, first, second, this._isBackwards);

            // Only horizontal edges are kept as drawn lines, and only those can cause crossing
            // gaps in later edges.
            if (PointExtensions.IsAlmostEqual(first.Y, second.Y, 1e-05))
            {
                this._drawnLines.Add(new RalviNix.SchematicTools.Models.Geometry.Line(first, second));
            }

            var pathGeometry = new PathGeometry
                                {
                                    Figures = new PathFigureCollection { pathFigure }
                                };
            return pathGeometry;
        }

        /// <summary>
        /// Gets the path geometry of an edge, leaving a gap wherever it crosses an already drawn line.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <param name="first">The first position.</param>
        /// <param name="second">The second position.</param>
        /// <returns>
        /// The path geometry.
        /// </returns>
        public PathGeometry RouteWithCrossings(ISchematicEdge edge, Point first, Point second)
        {
            var pathGeometry = new PathGeometry { Figures = new PathFigureCollection() };
            // +1 when the edge runs upward on screen (first lower than second), -1 otherwise; it
            // sets both the sort order and the side of each gap.
            var direction = first.Y > second.Y ? 1 : -1;
            var edgeLine = new RalviNix.SchematicTools.Models.Geometry.Line(first, second);
            // The start point is included so the sort below keeps it in front and the loop can
            // begin at index 1.
            var intersectionPoints = new List<Point> { first };
            foreach (var line in this._drawnLines)
            {
                var intersection = edgeLine.Intersection(line);
                // Crossings at either end's Y are skipped, so lines meeting at the end points make
                // no gap.
                if (intersection != null
                    && !PointExtensions.IsAlmostEqual(first.Y, intersection.Y, 1e-05)
                    && !PointExtensions.IsAlmostEqual(second.Y, intersection.Y, 1e-05))
                {
                    intersectionPoints.Add(new Point(intersection.X, intersection.Y));
                }
            }

            var recent = first;
            // Sorts from first toward second; with direction 1 and first.Y = 100, a crossing at Y
            // 60 follows one at Y 80.
            intersectionPoints = intersectionPoints.OrderByDescending(point => point.Y * direction).ToList();

            for (var i = 1; i < intersectionPoints.Count; i++)
            {
                // Each piece stops 20 short of the crossing and the next begins 20 beyond it,
                // making a 40-unit gap; a crossing at Y 60 with direction 1 gives a stop at 80 and
                // a restart at 40.
                var currentPoint = new Point(intersectionPoints[i].X, intersectionPoints[i].Y + (LaneSpacing * direction));
                // Flipping for every piece leaves arrows on alternate pieces of a split edge.
                this._isBackwards = !this._isBackwards;
                pathGeometry.Figures.Add(this.CreateFigure(edge, recent, currentPoint, this._isBackwards));
                recent = new Point(intersectionPoints[i].X, intersectionPoints[i].Y - (LaneSpacing * direction));
            }

            this._isBackwards = !this._isBackwards;
            pathGeometry.Figures.Add(this.CreateFigure(edge, recent, second, this._isBackwards));

            return pathGeometry;
        }

        /// <summary>
        /// Creates a straight figure between two positions, with a flow arrow when wanted.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <param name="first">The first position.</param>
        /// <param name="second">The second position.</param>
        /// <param name="isBackwards">True if no flow arrow should be drawn on this figure.</param>
        /// <returns>
        /// The path figure.
        /// </returns>
        private PathFigure CreateFigure(ISchematicEdge edge, Point first, Point second, bool isBackwards)
        {
            var segmentCollection = new PathSegmentCollection();
            // No arrow is drawn when arrows are off, when the edge has an excluded median node, or
            // when isBackwards is set.
            if (this._drawOptions.ShowFlowArrows && !GraphExtensions.HasExcludedMedianNode(edge) && !isBackwards)
            {
                // Only an axis-aligned piece gets an arrow; a diagonal piece is drawn as a plain
                // line.
                if (PointExtensions.IsAlmostEqual(first.X, second.X, 1e-05))
                {
                    this.CreateVerticalArrow(first, second).ForEach(segmentCollection.Add);
                }

                else if (PointExtensions.IsAlmostEqual(first.Y, second.Y, 1e-05))
                {
                    this.CreateHorizontalArrow(first, second).ForEach(segmentCollection.Add);
                }
            }

            // The arrow segments end at the midpoint, so this segment carries the path on to the
            // end.
            segmentCollection.Add(new LineSegment { Point = second });
            return new PathFigure { StartPoint = first, Segments = segmentCollection };
        }

        /// <summary>
        /// Gets the path geometry of the edge when is on the same row.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <param name="first">The first position.</param>
        /// <param name="second">The second position.</param>
        /// <returns>
        /// The path geometry.
        /// </returns>
        public PathGeometry RouteSideStep(ISchematicEdge edge, Point first, Point second)
        {
            // Goes out 20 to the right of first, runs to second's Y, then crosses over to second.
            var firstPosition = new Point(first.X + LaneSpacing, first.Y);
            var secondPosition = new Point(first.X + LaneSpacing, second.Y);

            // Only the final horizontal run is kept for crossing tests.
            this._drawnLines.Add(new RalviNix.SchematicTools.Models.Geometry.Line(secondPosition, second));
            var pathFigure = new PathFigure
                            {
                                StartPoint = first,
                                Segments =
                                        new PathSegmentCollection
                                            {
                                                new LineSegment { Point = firstPosition },
                                                new LineSegment { Point = secondPosition },
                                                new LineSegment { Point = second }
                                            }
                            };
            var pathGeometry = new PathGeometry
                            {
                                Figures = new PathFigureCollection { pathFigure }
                            };
            return pathGeometry;
        }

        /// <summary>
        /// Gets the path geometry of the edge when it needs to move back in the direction flow of the graph.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <param name="first">The first position.</param>
        /// <param name="second">The second position.</param>
        /// <returns>
        /// The path geometry.
        /// </returns>
        public PathGeometry RouteSideStepWithArrows(ISchematicEdge edge, Point first, Point second)
        {
            var pathSegmentCollection = new PathSegmentCollection();
            var firstPosition = new Point(first.X + LaneSpacing, first.Y);
            var secondPosition = new Point(first.X + LaneSpacing, second.Y);

            // As in RouteSideStep, only the final horizontal run is kept for crossing tests.
            this._drawnLines.Add(new RalviNix.SchematicTools.Models.Geometry.Line(secondPosition, second));
            pathSegmentCollection.Add(new LineSegment { Point = firstPosition });

            if (this._drawOptions.ShowFlowArrows && !GraphExtensions.HasExcludedMedianNode(edge))
            {
                this.CreateVerticalArrow(firstPosition, secondPosition).ForEach(pathSegmentCollection.Add);
            }

            pathSegmentCollection.Add(new LineSegment { Point = secondPosition });
            pathSegmentCollection.Add(new LineSegment { Point = second });
            // The figure begins at first, so the short run out to the side-step offset is drawn
            // here.
            var pathFigure = new PathFigure
                                {
                                    StartPoint = first,
                                    Segments = pathSegmentCollection
                                    
                                };
            var pathGeometry = new PathGeometry { Figures = new PathFigureCollection { pathFigure } };
            return pathGeometry;
        }

        /// <summary>
        /// Gets an arrow in the middle of a vertical edge.
        /// </summary>
        /// <param name="first">The first position.</param>
        /// <param name="second">The second position.</param>
        /// <returns>
        /// A list of lines dictated arrow-like geometry.
        /// </returns>
        private List<LineSegment> CreateVerticalArrow(Point first, Point second)
        {
            // The arrowhead's side follows the drawing direction times FlowDirection, which is
            // cast to int and so is assumed to be ±1.
            var multiplier = first.Y > second.Y ? 1 : -1;
            multiplier *= (int)this._drawOptions.FlowDirection;

            var segmentCollection = new List<LineSegment>();
            // The arrow uses second.X, so it assumes both points share an X.
            var midpoint = new Point(second.X, (first.Y + second.Y) / 2d);
            segmentCollection.Add(new LineSegment { Point = midpoint });
            segmentCollection.Add(new LineSegment { Point = new Point(midpoint.X - 5, midpoint.Y + (5 * multiplier)) });
            segmentCollection.Add(new LineSegment { Point = new Point(midpoint.X + 5, midpoint.Y + (5 * multiplier)) });
            // Returning to the midpoint lets the next segment carry on along the line from there.
            segmentCollection.Add(new LineSegment { Point = midpoint });

            return segmentCollection;
        }

        /// <summary>
        /// Gets an arrow in the middle of a horizontal edge.
        /// </summary>
        /// <param name="first">The first position.</param>
        /// <param name="second">The second position.</param>
        /// <returns>
        /// A list of lines dictated arrow-like geometry.
        /// </returns>
        private List<LineSegment> CreateHorizontalArrow(Point first, Point second)
        {
            // The head is set back along the run from the tip; FlowDirection reverses it as in the
            // vertical arrow.
            var multiplier = first.X < second.X ? 1 : -1;
            multiplier *= (int)this._drawOptions.FlowDirection;

            var segmentCollection = new List<LineSegment>();
            var midpoint = new Point((first.X + second.X) / 2d, first.Y);
            segmentCollection.Add(new LineSegment { Point = midpoint });
            segmentCollection.Add(new LineSegment { Point = new Point(midpoint.X - (5 * multiplier), midpoint.Y - 5) });
            segmentCollection.Add(new LineSegment { Point = new Point(midpoint.X - (5 * multiplier), midpoint.Y + 5) });
            segmentCollection.Add(new LineSegment { Point = midpoint });

            return segmentCollection;
        }

        /// <summary>
        /// Gets the path geometry of the edge when not on the same space.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <param name="first">The first position.</param>
        /// <param name="second">The second position.</param>
        /// <returns>
        /// The path geometry.
        /// </returns>
        public PathGeometry RouteElbow(ISchematicEdge edge, Point first, Point second)
        {
            var segmentCollection = new PathSegmentCollection();

            PathFigure pathFigure;
            // When first lies left of second, the path goes across first and then down; otherwise
            // it goes down first and then across.
            if (first.X < second.X)
            {
                var point = new Point(second.X, first.Y);
                segmentCollection.Add(new LineSegment { Point = point });
                // In each branch only the horizontal leg is kept for crossing tests.
                this._drawnLines.Add(new RalviNix.SchematicTools.Models.Geometry.Line(first, point));

                if (this._drawOptions.ShowFlowArrows && !GraphExtensions.HasExcludedMedianNode(edge))
                {
                    this.CreateVerticalArrow(point, second).ForEach(segmentCollection.Add);
                }

            }
            else
            {
                var point = new Point(first.X, second.Y);
                this._drawnLines.Add(new RalviNix.SchematicTools.Models.Geometry.Line(point, second));

                if (this._drawOptions.ShowFlowArrows && !GraphExtensions.HasExcludedMedianNode(edge))
                {
                    this.CreateVerticalArrow(first, point).ForEach(segmentCollection.Add);
                }

                segmentCollection.Add(new LineSegment { Point = point });
            }

            segmentCollection.Add(new LineSegment { Point = second });

            pathFigure = new PathFigure { StartPoint = first, Segments = segmentCollection };
            var pathGeometry = new PathGeometry { Figures = new PathFigureCollection { pathFigure } };
            return pathGeometry;
        }
    }
}
