using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using Numerics;

namespace RalviNix.SchematicTools.Managers
{
    /// <summary>
    /// Draws a laid-out schematic on a render (window canvas or drafting view).
    /// </summary>
    internal class DrawStrategyManager
    {
        private readonly ISchematicRender _render;

        public DrawStrategyManager(ISchematicRender render)
        {
            _render = render;
        }

        public void Run(ElementGraph graph, ISchematicNode root, VisualSchematic projection, SchematicDrawOptions options) =>
            new SchematicRenderer(_render).DrawSchematic(graph, root, projection, options);
    }
}
