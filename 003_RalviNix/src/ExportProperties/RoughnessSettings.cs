using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;
using Numerics;

namespace ExportProperties
{
    /// <summary>
    /// Duct roughness used by the pressure-drop calculations (internal feet; 0.09 mm, galvanised
    /// steel, by default), and the pressure-drop parameter it feeds.
    /// </summary>
    internal class RoughnessSettings : AbstractParameter
    {
        private readonly FrictionLossParameter _frictionLoss;
        private readonly ValueFormatter _unitFormatter;

        public RoughnessSettings(Autodesk.Revit.DB.Document document, FrictionLossParameter frictionLoss) : base(document)
        {
            _frictionLoss = frictionLoss;
            _unitFormatter = new ValueFormatter(Autodesk.Revit.DB.SpecTypeId.HvacPressure, document);
        }

        public static double Roughness { get; set; } = 0.09 / 304.8;

        public override string ShortName => Resources.ParamNamePressureDrop_ShortName;
        public override string FullName => Resources.ParamNamePressureDrop_FullName;

        public override IParameterValue LookupValue(ISchematicNode node)
        {
            var loss = _frictionLoss.ComputeFrictionLoss(node);
            var length = new LengthCalculator(Document).GetLength(node);
            return loss.HasValue && length.HasValue
                ? new ReadOnlyParameterValue(this, _unitFormatter.FormatValue(loss.Value * length.Value, 2))
                : new DefaultParameterValue(this);
        }
    }
}
