/*
 * Contract for any object that exposes a single read-only schematic node.
 */
using RalviNix.SchematicTools.Models.Schematic.Graph;
namespace App.Spreadsheets
{
    internal interface ISchematicNodeHolder
    {
        /// <summary>Gets the node.</summary>
        ISchematicNode Node { get; }
    }
}
