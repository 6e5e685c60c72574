/*
 * Computes duct friction loss for a schematic node and formats it as read-only text in HVAC
 * friction units. ComputeFrictionLoss first gathers a total fitting K, a fitting length and a
 * hydraulic diameter, and returns null as soon as any of them is missing. It then passes velocity,
 * length and diameter to a roughness-method pressure calculator through a small context object and
 * reads FrictionLoss back from it. The velocity comes from the VelocityParameter passed to the
 * constructor.
 */
using App.Spreadsheets;

using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;

using Numerics;

namespace ExportProperties
{
    internal class FrictionLossParameter : AbstractParameter
    {
        private readonly TotalFittingLossCoefficient totalKCalculator;
        private readonly VelocityParameter velocityProvider;
        private readonly ValueFormatter unitFormatter;
        private readonly FittingLengthCalculator lengthCalculator;
        private readonly NodeDiameterCalculator hydraulicDiameterProvider;
        private readonly DuctPressureCalculator frictionLossCalculator;
        public override string ShortName => Resources.ParamNameFriction_ShortName;
        public override string FullName => Resources.ParamNameFriction_FullName;
        public override bool AllowExport => false;

        public FrictionLossParameter(Autodesk.Revit.DB.Document document, VelocityParameter velocity)
            : base(document)
        {
            velocityProvider = velocity;
            totalKCalculator = new TotalFittingLossCoefficient(document);
            frictionLossCalculator = new DuctPressureCalculator(FrictionMethod.Roughness, document);
            lengthCalculator = new FittingLengthCalculator(document);
            hydraulicDiameterProvider = new NodeDiameterCalculator(DocumentRepository);
            unitFormatter = new ValueFormatter(Autodesk.Revit.DB.SpecTypeId.HvacFriction, document);
        }

        public override IParameterValue LookupValue(ISchematicNode node)
        {
            // A null result becomes an empty string here, not a DefaultParameterValue.
            double? kFactor = ComputeFrictionLoss(node);
            string value = kFactor.HasValue ? unitFormatter.FormatValue(kFactor.Value, 2) : string.Empty;
            return new ReadOnlyParameterValue(this, value);
        }

        public double? ComputeFrictionLoss(ISchematicNode fittingNode)
        {
            // Only the presence of a total K matters in this method, because the context reports
            // TotalK as 1.0 whatever this value is.
            double? totalKValue = totalKCalculator.Calculate(fittingNode);
            if (!totalKValue.HasValue)
            {
                return null;
            }

            double? length = lengthCalculator.Calculate(fittingNode);
            if (!length.HasValue)
            {
                return null;
            }

            // The diameter comes from NodeDiameterCalculator, the same source
            // HydraulicDiameterParameter uses.
            double? hydraulicDiameter = hydraulicDiameterProvider.GetNodeSize(fittingNode);
            if (!hydraulicDiameter.HasValue)
            {
                return null;
            }

            // The node's velocity goes into the first constructor argument, which fills
            // Velocity.
            FrictionContext context = new FrictionContext(velocityProvider.GetVelocity(fittingNode) ?? 0.0, length.Value, hydraulicDiameter.Value);
            // The calculator works on the context object. FrictionLoss is read after this call,
            // and nothing in this class sets it, so its value comes from the call or stays at the
            // default 0.0.
            frictionLossCalculator.CalculatePressureDrop(context);
            return context.FrictionLoss;
        }

        /// <summary>
        /// Carries the inputs into the pressure calculator and takes its outputs through the
        /// settable properties. TotalK and FrictionLossAdjFactor are fixed at 1.0.
        /// </summary>
        private class FrictionContext : IPressureLossData
        {
            public FrictionContext(double velocity, double length, double hydraulicDiameter)
            {
                Velocity = velocity;
                Length = length;
                HydraulicDiameter = hydraulicDiameter;
            }

            public double Velocity { get; }

            public double Length { get; }

            public double TotalK => 1.0;

            public double FrictionLossAdjFactor => 1.0;

            public double HydraulicDiameter { get; }

            public double FrictionLoss { get; set; }

            public double StraightPressureDrop { get; set; }

            public double VelocityPressure { get; set; }

            public double FittingPressureDrop { get; set; }
        }
    }
}
