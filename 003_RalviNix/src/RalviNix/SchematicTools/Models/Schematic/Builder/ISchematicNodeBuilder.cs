/*
 * Creates a schematic node from a Revit element and its input connector; being covariant, a
 * builder of a derived node type can stand in for a base builder.
 */
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace RalviNix.SchematicTools.Models.Schematic.Builder
{
    public interface ISchematicNodeBuilder<out T> where T : ISchematicNode
    {
        T Build(Element element, Connector inputConnector);
    }
}
