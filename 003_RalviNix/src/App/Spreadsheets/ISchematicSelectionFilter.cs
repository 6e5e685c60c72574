/*
 * A Revit selection filter that also reports which schematic type it is meant to pick, such as
 * pipe or duct systems.
 */
namespace App.Spreadsheets
{
    using Autodesk.Revit.UI.Selection;

    using RalviNix.SchematicTools.Models.Schematic.Graph;

    internal interface ISchematicSelectionFilter : ISelectionFilter
    {
        /// <summary>Gets the schematic type.</summary>
        SchematicType SchematicType { get; }
    }
}
