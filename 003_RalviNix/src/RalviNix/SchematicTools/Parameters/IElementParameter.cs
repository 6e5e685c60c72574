/*
 * One displayable element parameter with short and full names and edit and export flags; it looks
 * up a single value for a node but a sequence of values for an edge.
 */
using System.Collections.Generic;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace RalviNix.SchematicTools.Parameters
{
    public interface IElementParameter
    {
        string ShortName { get; }

        string FullName { get; }

        bool IsEditable { get; }

        bool AllowExport { get; }

        IParameterValue LookupValue(ISchematicNode node);

        IEnumerable<IParameterValue> LookupValue(ISchematicEdge edge);
    }
}
