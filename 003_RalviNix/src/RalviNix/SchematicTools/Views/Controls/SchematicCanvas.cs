/*
 * Draws the schematic in one pass: Start empties the canvas, the render and draw calls add marks,
 * paths, level lines and labels, and End sizes the canvas to its content so a surrounding scroll
 * viewer can scroll it. Edge paths are remembered per edge so later highlighting can restyle them,
 * and labels carry their parameter in Tag so DrawParameter can find and remove them. Elements
 * placed through Place are shifted by Margin on both axes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using RalviNix.SchematicTools.Managers;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using Numerics;

namespace RalviNix.SchematicTools.Views.Controls
{
    /// <summary>
    /// The main window's drawing: nodes, edge paths, level lines and parameter labels. A click on a
    /// node or an edge reports the elements it stands for.
    /// </summary>
    internal class SchematicCanvas : Canvas, ISchematicRender, ISchematicDrawer
    {
        private const double Margin = 40;
        /// <summary>
        /// Filled by RenderEdge and emptied by Start together with the children, so it only refers
        /// to paths of the current drawing.
        /// </summary>
        private readonly Dictionary<ISchematicEdge, Path> _edges = new Dictionary<ISchematicEdge, Path>();

        public event Action<IList<ISchematicNode>> NodesSelected;

        public void Start(Point rootLocation, SchematicDrawOptions drawOptions)
        {
            Children.Clear();
            _edges.Clear();
        }

        public void End()
        {
            // Paths are also FrameworkElements but are not positioned with SetLeft/SetTop, so
            // their first point is NaN; their extent comes from the geometry bounds instead.
            // Elements without an explicit Width or Height give NaN too.
            var bounds = Children.OfType<FrameworkElement>().Select(e => new Point(GetLeft(e) + e.Width, GetTop(e) + e.Height))
                .Concat(Children.OfType<Path>().Select(p => p.Data.Bounds.BottomRight)).ToList();
            // NaN coordinates count as 0. A node mark at (100, 50) sits at left 136 and top 86, so
            // its corner (144, 94) gives Width 184 and Height 134 if it lies farthest out; an
            // empty canvas is 40 by 40.
            Width = (bounds.Any() ? bounds.Max(p => double.IsNaN(p.X) ? 0 : p.X) : 0) + Margin;
            Height = (bounds.Any() ? bounds.Max(p => double.IsNaN(p.Y) ? 0 : p.Y) : 0) + Margin;
        }

        public void RenderNode(ISchematicNode node, Point location, bool rotateSymbol)
        {
            // An 8 by 8 square, shifted by half its size so it is centred on the location.
            var mark = new Rectangle { Width = 8, Height = 8, Fill = Brushes.Black, ToolTip = node.Title + " (" + node.Id + ")" };
            mark.MouseLeftButtonDown += (s, e) => NodesSelected?.Invoke(new List<ISchematicNode> { node });
            Place(mark, location.X - 4, location.Y - 4);
        }

        public void RenderEdge(ISchematicEdge edge, Point source, Point target, Path path)
        {
            // Clicking an edge reports its source, its target and then the route points it passes.
            path.MouseLeftButtonDown += (s, e) => NodesSelected?.Invoke(new List<ISchematicNode> { edge.Source, edge.Target }.Concat(edge.MedianNodes).ToList());
            // The indexer keeps only the last path given for an edge.
            _edges[edge] = path;
            Children.Add(path);
        }

        public void RenderLevelLine(string levelName, double width, Point location)
        {
            Children.Add(new Line { X1 = location.X, Y1 = location.Y, X2 = location.X + width, Y2 = location.Y, Stroke = Brushes.Gray, StrokeDashArray = new DoubleCollection { 4, 2 } });
            Place(new TextBlock { Text = levelName, Foreground = Brushes.Gray }, location.X, location.Y - 16);
        }

        public void HighLightEdges(IEnumerable<ISchematicEdge> edges)
        {
            // Every remembered path is restyled, so edges highlighted earlier go back to black
            // unless they are in the new set.
            var highlighted = new HashSet<ISchematicEdge>(edges);
            foreach (var pair in _edges)
                pair.Value.Stroke = highlighted.Contains(pair.Key) ? Brushes.Red : Brushes.Black;
        }

        /// <summary>
        /// An edge's labels start at the midpoint between its endpoints.
        /// </summary>
        public void DrawEdge(ISchematicEdge edge, Point source, Point target, SchematicDrawOptions drawOptions, IEnumerable<IParameterValue> values) =>
            DrawLabels(new Point((source.X + target.X) / 2, (source.Y + target.Y) / 2), values, drawOptions);

        /// <summary>
        /// The 6-pixel offset starts the labels just past the node's 4-pixel half-width.
        /// </summary>
        public void DrawNode(ISchematicNode node, Point location, SchematicDrawOptions drawOptions, IEnumerable<IParameterValue> values) =>
            DrawLabels(new Point(location.X + 6, location.Y + 6), values, drawOptions);

        /// <summary>
        /// Removes the labels and editors of a parameter, so it can be drawn again or dropped.
        /// </summary>
        public void DrawParameter(IElementParameter parameter)
        {
            // Equals goes through the parameter's own Equals, which for AbstractParameter compares
            // kind and full name, so a different instance of the same parameter still matches.
            // ToList takes a copy first because Children cannot change while it is being
            // enumerated.
            foreach (var label in Children.OfType<FrameworkElement>().Where(t => Equals(t.Tag, parameter)).ToList())
                Children.Remove(label);
        }

        private void DrawLabels(Point location, IEnumerable<IParameterValue> values, SchematicDrawOptions options)
        {
            // Null values and values with empty text get no label.
            foreach (var value in values.Where(v => !string.IsNullOrEmpty(v?.Value)))
            {
                // Without options, only the value is shown; with ShowParameterLabel the short name
                // is put in front.
                var text = options?.ShowParameterLabel == true ? value.Parameter.ShortName + ": " + value.Value : value.Value;
                var editable = value is IEditableParameterValue;
                if (editable)
                {
                    // An editable value gets an editor bound to it: an edit marks it modified for Apply.
                    var editor = new TextBox { Tag = value.Parameter, FontSize = 10, ToolTip = value.Parameter.ShortName };
                    // Two-way binding with the PropertyChanged trigger writes each keystroke into
                    // the value, which in turn marks it modified.
                    editor.SetBinding(TextBox.TextProperty, new Binding(nameof(IEditableParameterValue.Value)) { Source = value, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
                    Place(editor, location.X, location.Y);
                }
                else
                    Place(new TextBlock { Text = text, Tag = value.Parameter, FontSize = 10 }, location.X, location.Y);
                // Labels stack downward: three plain labels starting at y 50 land at 50, 62 and
                // 74, while an editor takes 18 pixels.
                location = new Point(location.X, location.Y + (editable ? 18 : 12));
            }
        }

        /// <summary>
        /// Callers pass schematic coordinates; the Margin shift is applied only here.
        /// </summary>
        private void Place(FrameworkElement element, double x, double y)
        {
            SetLeft(element, x + Margin);
            SetTop(element, y + Margin);
            Children.Add(element);
        }
    }
}
