using System.Collections.Generic;
using System.Linq;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using Numerics;

namespace RalviNix.SchematicTools.Managers
{
    /// <summary>
    /// Draws a parameter's values beside the laid-out nodes and edges.
    /// </summary>
    internal class ParameterViewManager
    {
        private readonly ISchematicDrawer _drawer;

        public ParameterViewManager(ISchematicDrawer drawer)
        {
            _drawer = drawer;
        }

        public void RenderAll(IEnumerable<IElementParameter> parameters, VisualSchematic projection, ElementGraph graph, ISchematicNode root, SchematicDrawOptions options)
        {
            // The parameters are copied first, so the source is not enumerated while labels are
            // drawn.
            foreach (var parameter in parameters.ToList())
                Render(parameter, projection, graph, root, options);
        }

        /// <summary>
        /// Nothing is drawn before a layout exists.
        /// </summary>
        public void Render(IElementParameter parameter, VisualSchematic projection, ElementGraph graph, ISchematicNode root, SchematicDrawOptions options)
        {
            if (projection == null)
                return;

            var locations = projection.NodeLocations;
            // Every laid-out node is handed its value, even a null one; the drawers skip empty
            // values.
            foreach (var node in locations.Keys)
                _drawer.DrawNode(node, locations[node], options, new[] { parameter.LookupValue(node) });

            // Only edges that have median nodes and both ends laid out get labels.
            foreach (var edge in graph.Edges.Where(e => e.MedianNodes.Any() && locations.ContainsKey(e.Source) && locations.ContainsKey(e.Target)))
                _drawer.DrawEdge(edge, locations[edge.Source], locations[edge.Target], options, parameter.LookupValue(edge));
        }
    }
}
