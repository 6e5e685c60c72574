// Stand-in for Revit's Autodesk.Revit.DB.Connector: a connector of an MEP element and the connectors it links to.
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.DB
{
    public class Connector : IConnector
    {
        private readonly List<Connector> _refs = new List<Connector>();

        public Connector(Element owner, XYZ origin)
        {
            Owner = owner;
            Origin = origin;
        }

        public Element Owner { get; }
        public XYZ Origin { get; set; }
        public int Id { get; set; }
        public Domain Domain { get; set; } = Domain.DomainHvac;
        public ConnectorType ConnectorType { get; set; } = ConnectorType.End;
        public ConnectorProfileType Shape { get; set; } = ConnectorProfileType.Round;
        public double Radius { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public FlowDirectionType Direction { get; set; } = FlowDirectionType.Bidirectional;
        public DuctSystemType DuctSystemType { get; set; } = DuctSystemType.UndefinedSystemType;
        public PipeSystemType PipeSystemType { get; set; } = PipeSystemType.UndefinedSystemType;
        public double Flow { get; set; }
        public Transform CoordinateSystem { get; set; } = Transform.Identity;
        public bool IsConnected => _refs.Count > 0;
        public ConnectorSet AllRefs => new ConnectorSet(_refs);

        public void ConnectTo(Connector other)
        {
            if (!_refs.Contains(other)) _refs.Add(other);
            if (!other._refs.Contains(this)) other._refs.Add(this);
        }

        public void DisconnectFrom(Connector other)
        {
            _refs.Remove(other);
            other._refs.Remove(this);
        }

        public bool IsConnectedTo(Connector other) => _refs.Contains(other);
    }
}
