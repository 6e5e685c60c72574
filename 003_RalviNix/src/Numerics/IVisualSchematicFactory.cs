/*
 * Builds a visual schematic from an element graph, using the given node as its root.
 */
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace Numerics
{
    internal interface IVisualSchematicFactory
    {
        VisualSchematic Create(ElementGraph graph, ISchematicNode root);
    }
}
