/*
 * Exposes an element parameter as an export property, using the parameter's full name as the title
 * and looking up its value on schematic nodes, either directly or through a node holder.
 */
using System.Collections.Generic;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Exporters;
using App.Spreadsheets;

namespace ExportProperties
{
    internal class PropertyDictionary : Dictionary<string, object>, IPropertyBag
    {
    }

    internal class ParameterExportProperty : IExportProperty
    {
        readonly RalviNix.SchematicTools.Parameters.IElementParameter parameter;

        public ParameterExportProperty(RalviNix.SchematicTools.Parameters.IElementParameter property)
        {
            this.parameter = property;
        }

        public string Title => this.parameter.FullName;

        public string GetValue(object instance)
        {
            switch (instance)
            {
                case ISchematicNode node:
                    // If the lookup finds nothing, the null-conditional access returns null
                    // instead of throwing.
                    return this.parameter.LookupValue(node)?.Value;
                // A holder is unwrapped to its Node, so both kinds of input get the same lookup.
                case ISchematicNodeHolder holder:
                    return this.parameter.LookupValue(holder.Node)?.Value;
                // Any other instance, including null, returns null rather than throwing.
                default:
                    return null;
            }
        }
    }
}
