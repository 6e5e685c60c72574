using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace App.Spreadsheets
{
    /// <summary>
    /// A row of the graph export: the node's own columns; the parameter columns read the node it
    /// holds.
    /// </summary>
    internal class ExportUnitValueReader : ISchematicNodeHolder
    {
        public ExportUnitValueReader(ISchematicNode node)
        {
            Node = node;
        }

        public ISchematicNode Node { get; }
        public int Id => Node.Id;
        public string Title => Node.Title;
        public string Category => Node.Category?.Name;
        public string Level => Node.Level?.Name;
        public string Branch => Node.Branch?.Label;
        public double Length => Node.Length;
    }
}
