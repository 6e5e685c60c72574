using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;
using RalviNix.SchematicTools.Extensions;
using Numerics;

namespace ExportProperties
{
    /// <summary>
    /// Size of a node taken from its input connector ("Ø d" or "w x h"), for elements without a
    /// calculated size.
    /// </summary>
    internal class SecondaryValueLookup : AbstractParameter
    {
        private readonly ValueFormatter _unitFormatter;

        public SecondaryValueLookup(Document document) : base(document)
        {
            _unitFormatter = new ValueFormatter(SpecTypeId.DuctSize, document);
        }

        public override string ShortName => Resources.Size;
        public override string FullName => Resources.Size;

        public override IParameterValue LookupValue(ISchematicNode node)
        {
            if (node.InputConnector == null)
                return new DefaultParameterValue(this);

            var size = node.InputConnector.GetConnectorSize();
            var value = size.Type == ConnectorProfileType.Round
                ? "Ø" + _unitFormatter.FormatValue(2 * size.Radius, 0)
                : _unitFormatter.FormatValue(size.Width, 0) + " x " + _unitFormatter.FormatValue(size.Height, 0);
            return new ReadOnlyParameterValue(this, value);
        }
    }
}
