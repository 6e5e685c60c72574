using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Properties;
using Numerics;

namespace ExportProperties
{
    /// <summary>
    /// A parameter of the room a node stands in (of the model or of a linked model).
    /// </summary>
    internal class RoomParameter : AbstractParameter
    {
        private readonly string _name;
        private readonly FlowRegime _roomType;
        private RoomCollector _collector;

        public RoomParameter(Document document, Parameter parameter, FlowRegime roomType) : base(document)
        {
            _name = parameter.Definition.Name;
            _roomType = roomType;
        }

        public override string ShortName => _name;
        public override string FullName => (_roomType == FlowRegime.Laminar ? Resources.Room : Resources.LinkedRoom) + ": " + _name;

        public override IParameterValue LookupValue(ISchematicNode node)
        {
            // The rooms are collected at the first lookup, not once per node.
            _collector ??= new RoomCollector(Document);
            var room = _collector.Rooms.FirstOrDefault(r => r.RoomType == _roomType && r.Contains(node.LocationPoint));
            var parameter = room?.Room.LookupParameter(_name);
            return parameter == null ? new DefaultParameterValue(this) : new ReadOnlyParameterValue(this, parameter.AsValueString() ?? parameter.AsString());
        }
    }
}
