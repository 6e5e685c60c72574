using App.Spreadsheets;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;
using Numerics;

namespace ExportProperties
{
    /// <summary>
    /// Air velocity at a node: its air flow over its free area (internal units, ft/s).
    /// </summary>
    internal class VelocityParameter : AbstractParameter
    {
        private readonly AirFlowParameter _airFlow;
        private readonly NodeAreaCalculator _areaCalculator;
        private readonly ValueFormatter _unitFormatter;

        public VelocityParameter(Document document, AirFlowParameter airFlow) : base(document)
        {
            _airFlow = airFlow;
            _areaCalculator = new NodeAreaCalculator(DocumentRepository);
            _unitFormatter = new ValueFormatter(SpecTypeId.HvacVelocity, document);
        }

        public override string ShortName => Resources.Velocity;
        public override string FullName => Resources.Velocity;

        public double? GetVelocity(ISchematicNode node)
        {
            var area = _areaCalculator.GetNodeArea(node);
            if (!area.HasValue || area.Value <= 0)
                return null;
            return _airFlow.GetFlow(node) / area.Value;
        }

        public override IParameterValue LookupValue(ISchematicNode node)
        {
            var velocity = GetVelocity(node);
            return velocity.HasValue ? new ReadOnlyParameterValue(this, _unitFormatter.FormatValue(velocity.Value, 2)) : new DefaultParameterValue(this);
        }
    }
}
