using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;
using Numerics;

namespace ExportProperties
{
    /// <summary>
    /// A parameter of the MEP space a node stands in (of the model or of a linked model).
    /// </summary>
    internal class SpaceParameter : AbstractParameter
    {
        private readonly string _name;
        private readonly SpaceCollector _collector;
        private readonly FlowRegime _spaceType;

        public SpaceParameter(Document document, Parameter parameter, SpaceCollector collector, FlowRegime spaceType) : base(document)
        {
            _name = parameter.Definition.Name;
            _collector = collector;
            _spaceType = spaceType;
        }

        public override string ShortName => _name;
        public override string FullName => (_spaceType == FlowRegime.Laminar ? Resources.Space : Resources.LinkedSpace) + ": " + _name;

        public override IParameterValue LookupValue(ISchematicNode node)
        {
            var space = _collector.Spaces.FirstOrDefault(s => s.SpaceType == _spaceType && s.Contains(node.LocationPoint));
            var parameter = space?.Space.LookupParameter(_name);
            return parameter == null ? new DefaultParameterValue(this) : new ReadOnlyParameterValue(this, parameter.AsValueString() ?? parameter.AsString());
        }
    }
}
