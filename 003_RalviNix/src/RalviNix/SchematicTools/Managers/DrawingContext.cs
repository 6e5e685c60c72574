using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using Numerics;
using Line = Autodesk.Revit.DB.Line;
using Point = System.Windows.Point;
using LineSegment = System.Windows.Media.LineSegment;

namespace RalviNix.SchematicTools.Managers
{
    /// <summary>
    /// Draws a schematic into a drafting view: edges and level lines as detail lines, nodes as small
    /// boxes, level names and parameter values as text notes. Schematic coordinates (y down) are
    /// turned into view coordinates (y up) around the root.
    /// </summary>
    internal class DrawingContext : ISchematicRender, ISchematicDrawer
    {
        /// <summary>
        /// One schematic unit is 1/32 foot in the view, so a 320-unit edge draws 10 feet long.
        /// </summary>
        private const double FeetPerUnit = 1.0 / 32.0;
        private const double NodeHalfSize = 3.0;
        private readonly Document _document;
        private readonly Autodesk.Revit.DB.View _view;
        private Point _origin;

        public DrawingContext(Document document, Autodesk.Revit.DB.View view)
        {
            _document = document;
            _view = view;
        }

        /// <summary>
        /// Only the root location is kept, and every later point is measured from it.
        /// </summary>
        public void Start(Point rootLocation, SchematicDrawOptions drawOptions) => _origin = rootLocation;

        /// <summary>
        /// Regenerates once after all elements are created, not after each one.
        /// </summary>
        public void End() => _document.Regenerate();

        public void RenderNode(ISchematicNode node, Point location, bool rotateSymbol)
        {
            // These are the four corners of a square 2 × NodeHalfSize wide around the location.
            // The modulo joins the last corner back to the first.
            var corners = new[] { new Point(-1, -1), new Point(1, -1), new Point(1, 1), new Point(-1, 1) }
                .Select(p => new Point(location.X + p.X * NodeHalfSize, location.Y + p.Y * NodeHalfSize)).ToList();
            for (int i = 0; i < corners.Count; i++)
                DrawLine(corners[i], corners[(i + 1) % corners.Count]);
        }

        public void RenderEdge(ISchematicEdge edge, Point source, Point target, Path path)
        {
            // Without a path geometry the edge is one straight line.
            if (!(path?.Data is PathGeometry geometry))
            {
                DrawLine(source, target);
                return;
            }

            foreach (var figure in geometry.Figures)
            {
                var start = figure.StartPoint;
                foreach (var segment in figure.Segments)
                {
                    // Only polyline and line segments are traced; other segment kinds draw
                    // nothing. Each piece starts where the last one ended.
                    var points = segment is PolyLineSegment poly ? poly.Points.ToList()
                        : segment is LineSegment line ? new List<Point> { line.Point }
                        : new List<Point>();
                    foreach (var point in points)
                    {
                        DrawLine(start, point);
                        start = point;
                    }
                }
            }
        }

        public void RenderLevelLine(string levelName, double width, Point location)
        {
            DrawLine(location, new Point(location.X + width, location.Y));
            DrawText(location, levelName);
        }

        /// <summary>
        /// A drafting view has no selection to show, so highlighting draws nothing.
        /// </summary>
        public void HighLightEdges(IEnumerable<ISchematicEdge> edges)
        {
        }

        public void DrawEdge(ISchematicEdge edge, Point source, Point target, SchematicDrawOptions drawOptions, IEnumerable<IParameterValue> values) =>
            DrawValues(new Point((source.X + target.X) / 2, (source.Y + target.Y) / 2), values);

        public void DrawNode(ISchematicNode node, Point location, SchematicDrawOptions drawOptions, IEnumerable<IParameterValue> values) =>
            DrawValues(new Point(location.X + NodeHalfSize, location.Y + NodeHalfSize), values);

        /// <summary>
        /// A new drawing has no labels of a parameter to take away before it is drawn.
        /// </summary>
        public void DrawParameter(IElementParameter parameter)
        {
        }

        private void DrawValues(Point location, IEnumerable<IParameterValue> values)
        {
            // Null and empty values are dropped, and with none left no text note is created.
            var text = string.Join(", ", values.Where(v => !string.IsNullOrEmpty(v?.Value)).Select(v => v.Value));
            if (text.Length > 0)
                DrawText(location, text);
        }

        private void DrawLine(Point from, Point to)
        {
            var start = ToModel(from);
            var end = ToModel(to);
            // Line.CreateBound rejects curves shorter than Revit's tolerance, so near-coincident
            // points draw nothing.
            if (start.DistanceTo(end) > 1e-6)
                _document.Create.NewDetailCurve(_view, Line.CreateBound(start, end));
        }

        private void DrawText(Point location, string text) =>
            TextNote.Create(_document, _view.Id, ToModel(location), text, _document.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType));

        /// <summary>
        /// Y is flipped because schematic y grows downward and view y grows upward. E.g. origin
        /// (100, 50) and point (132, 18) give (1, 1, 0) feet.
        /// </summary>
        private XYZ ToModel(Point point) => new XYZ((point.X - _origin.X) * FeetPerUnit, (_origin.Y - point.Y) * FeetPerUnit, 0);
    }
}
