using System.Collections.Generic;
using System.Data;
using System.Linq;
using RalviNix.SchematicTools.Exporters;

namespace App.Spreadsheets
{
    /// <summary>
    /// A table with one column per export property and one row per item.
    /// </summary>
    internal static class PropertyTable
    {
        public static DataTable Create(IList<IExportProperty> properties, IEnumerable<object> rows)
        {
            var table = new DataTable();
            for (int i = 0; i < properties.Count; i++)
                table.Columns.Add("C" + i, typeof(string));
            foreach (var row in rows)
                table.Rows.Add(properties.Select(p => (object)p.GetValue(row)).ToArray());
            return table;
        }
    }
}
