// Stand-in for Revit's Autodesk.Revit.DB.Connector: a connector of an MEP element and the connectors it is joined to.
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.DB
{
    public class Connector : IConnector
    {
        private readonly List<Connector> _refs = new List<Connector>();
        private DuctSystemType _ductSystemType = DuctSystemType.UndefinedSystemType;
        private PipeSystemType _pipeSystemType = PipeSystemType.UndefinedSystemType;

        public Connector(Element owner, XYZ origin)
        {
            Owner = owner;
            Origin = origin;
        }

        public Element Owner { get; }
        public XYZ Origin { get; set; }
        public int Id { get; set; }
        public ConnectorType ConnectorType { get; set; } = ConnectorType.End;
        public ConnectorProfileType Shape { get; set; } = ConnectorProfileType.Round;
        public Domain Domain { get; set; } = Domain.DomainHvac;
        /// <summary>
        /// Radius, Width and Height read back what was set whatever the Shape; Revit throws when
        /// the connector's shape lacks that dimension.
        /// </summary>
        public double Radius { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public FlowDirectionType Direction { get; set; } = FlowDirectionType.Bidirectional;
        // As in Revit, the duct system type is read only on an HVAC connector and the pipe system type only on a piping one.
        public DuctSystemType DuctSystemType
        {
            get => Domain == Domain.DomainHvac ? _ductSystemType : throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connector is not in the HVAC domain.");
            set => _ductSystemType = value;
        }
        public PipeSystemType PipeSystemType
        {
            get => Domain == Domain.DomainPiping ? _pipeSystemType : throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connector is not in the piping domain.");
            set => _pipeSystemType = value;
        }
        public double Flow { get; set; }
        public ConnectorSet AllRefs => new ConnectorSet(_refs);
        public bool IsConnected => _refs.Count > 0;
        public ConnectorManager ConnectorManager => (Owner as MEPCurve)?.ConnectorManager ?? (Owner as FamilyInstance)?.MEPModel?.ConnectorManager
            ?? (Owner as FabricationPart)?.ConnectorManager;

        public void ConnectTo(Connector connector)
        {
            if (!_refs.Contains(connector)) _refs.Add(connector);
            if (!connector._refs.Contains(this)) connector._refs.Add(this);
        }
    }
}
