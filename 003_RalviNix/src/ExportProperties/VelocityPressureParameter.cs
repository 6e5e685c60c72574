using System;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;
using Numerics;

namespace ExportProperties
{
    /// <summary>
    /// Velocity pressure at a node, Pv = 0.6·v² Pa with v in m/s (ρ = 1.2 kg/m³), as the pressure
    /// calculator takes it.
    /// </summary>
    internal class VelocityPressureParameter : AbstractParameter
    {
        private readonly VelocityParameter _velocity;
        private readonly ValueFormatter _unitFormatter;

        public VelocityPressureParameter(Document document, VelocityParameter velocity) : base(document)
        {
            _velocity = velocity;
            _unitFormatter = new ValueFormatter(SpecTypeId.HvacPressure, document);
        }

        public override string ShortName => Resources.VelocityPressure;
        public override string FullName => Resources.VelocityPressure;

        public override IParameterValue LookupValue(ISchematicNode node)
        {
            var velocity = _velocity.GetVelocity(node);
            if (!velocity.HasValue)
                return new DefaultParameterValue(this);
            var pascals = 0.6 * Math.Pow(UnitConverter.ToMetersPerSecond(velocity.Value), 2);
            return new ReadOnlyParameterValue(this, _unitFormatter.FormatValue(UnitConverter.ToInternalPascals(pascals), 2));
        }
    }
}
