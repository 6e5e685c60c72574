/*
 * Turns a model element into a schematic node through an explicit cast and records the connector
 * through which the BFS walk reached it.
 */
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using Serilog;

namespace RalviNix.SchematicTools.Models.Schematic.Builder
{
    public class NodeBuilderWithConnector : ISchematicNodeBuilder<SchematicElementNode>
    {
        public SchematicElementNode Build(Element element, Connector inputConnector)
        {
            var schematicNode = (SchematicElementNode)element;
            schematicNode.InputConnector = inputConnector;
            return schematicNode;
        }
    }
}
