/*
 * Table source for the graph export. PropertyTable.Create builds the DataTable from the chosen
 * export properties, with each node wrapped in an ExportUnitValueReader as its row object.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RalviNix.SchematicTools.Exporters;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace App.Spreadsheets
{
    /// <summary>
    /// The graph export: one row per node, in node order.
    /// </summary>
    internal class ExcelGraphRows : ITableProvider
    {
        private readonly ElementGraph _graph;
        private readonly IList<IExportProperty> _properties;

        public ExcelGraphRows(ElementGraph graph, IEnumerable<IExportProperty> properties)
        {
            _graph = graph;
            // Listed once so that GetTable and GetNames work from the same property sequence.
            _properties = properties.ToList();
        }

        /// <summary>
        /// Rows are sorted by NodeIndex, not taken in the order AllNodes yields them.
        /// </summary>
        public DataTable GetTable() =>
            PropertyTable.Create(_properties, _graph.AllNodes.OrderBy(n => n.NodeIndex).Select(n => (object)new ExportUnitValueReader(n)));

        public IEnumerable<string> GetNames() => _properties.Select(p => p.Title);
    }
}
