using System.Collections.Generic;
using System.Linq;
using ExportProperties;
using RalviNix.SchematicTools.Parameters;

namespace RalviNix.SchematicTools.Exporters
{
    /// <summary>
    /// Columns of the export for the parameters shown in the schematic; none for no parameters.
    /// </summary>
    internal class ExportPropertyMapper
    {
        public IEnumerable<IExportProperty> Map(IEnumerable<IElementParameter> parameters) =>
            (parameters ?? Enumerable.Empty<IElementParameter>()).Where(p => p.AllowExport).Select(p => (IExportProperty)new ParameterExportProperty(p)).ToList();
    }
}
