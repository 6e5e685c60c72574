/*
 * Pairs an output file name with the properties to be exported into it.
 */
using System.Collections.Generic;

namespace App.Spreadsheets
{
    internal class ExportDocument
    {
        public string FileName { get; set; }
        public IEnumerable<RalviNix.SchematicTools.Exporters.IExportProperty> Properties { get; set; }
    }
}
