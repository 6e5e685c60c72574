/*
 * Table source for the run export: the section view models themselves are the row objects passed
 * to PropertyTable.Create, and GetNames gives the property titles in property order.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RalviNix.SchematicTools.Exporters;

namespace App.Spreadsheets
{
    /// <summary>
    /// The run export: one row per section of the run.
    /// </summary>
    internal class ExcelRunSections : ITableProvider
    {
        private readonly IList<IExportProperty> _properties;
        private readonly IEnumerable<MepSystemSectionViewModel> _sections;

        public ExcelRunSections(IEnumerable<IExportProperty> properties, IEnumerable<MepSystemSectionViewModel> sections)
        {
            _properties = properties.ToList();
            // Sections are kept as given, so each GetTable call enumerates them again.
            _sections = sections;
        }

        public DataTable GetTable() => PropertyTable.Create(_properties, _sections);

        public IEnumerable<string> GetNames() => _properties.Select(p => p.Title);
    }
}
