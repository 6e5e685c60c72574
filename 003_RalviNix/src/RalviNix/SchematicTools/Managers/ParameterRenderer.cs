using System.Collections.Generic;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;

namespace RalviNix.SchematicTools.Managers
{
    /// <summary>
    /// Writes the shown parameters' values into the drafting view beside the schematic.
    /// </summary>
    internal class ParameterRenderer
    {
        private readonly DrawingContext _context;

        public ParameterRenderer(DrawingContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Each call draws every given parameter through this drafting-view context, using a new
        /// manager.
        /// </summary>
        public void Draw(IEnumerable<IElementParameter> parameters, VisualSchematic visualSchematic, ElementGraph graph, ISchematicNode root, SchematicDrawOptions options) =>
            new ParameterViewManager(_context).RenderAll(parameters, visualSchematic, graph, root, options);
    }
}
