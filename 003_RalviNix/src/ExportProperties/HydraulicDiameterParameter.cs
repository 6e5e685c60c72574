/*
 * Formats a node's size from NodeDiameterCalculator, which reads elements through the document
 * repository, as read-only text in duct-size units.
 */
using App.Spreadsheets;

using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;

using Numerics;

namespace ExportProperties
{
    internal class HydraulicDiameterParameter : AbstractParameter
    {
        private readonly NodeDiameterCalculator fittingValueCalculator;
        private readonly ValueFormatter unitFormatter;
        public override string ShortName => Resources.ParamNameHydraulicDiameter;
        public override string FullName => Resources.ParamNameHydraulicDiameter;

        public HydraulicDiameterParameter(Autodesk.Revit.DB.Document document)
            : base(document)
        {
            fittingValueCalculator = new NodeDiameterCalculator(DocumentRepository);
            unitFormatter = new ValueFormatter(Autodesk.Revit.DB.SpecTypeId.DuctSize, document);
        }

        public override IParameterValue LookupValue(ISchematicNode node)
        {
            double? diameter = fittingValueCalculator.GetNodeSize(node);
            // When there is no size, the result is a DefaultParameterValue, whose Value is null,
            // instead of an empty string.
            if (!diameter.HasValue)
            {
                return new DefaultParameterValue(this);
            }

            string value = unitFormatter.FormatValue(diameter.Value, 2);
            return new ReadOnlyParameterValue(this, value);
        }
    }
}
