// Stand-in for Revit's Autodesk.Revit.DB.Connector: a connector of an MEP element and the connectors it is joined to.
namespace Autodesk.Revit.DB
{
    public class Connector
    {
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
        public double Radius { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Transform CoordinateSystem { get; set; } = Transform.Identity;
        public ConnectorSet AllRefs { get; } = new ConnectorSet();
        public bool IsConnected => AllRefs.Size > 0;
        public ConnectorManager ConnectorManager => (Owner as MEPCurve)?.ConnectorManager ?? (Owner as FamilyInstance)?.MEPModel?.ConnectorManager;
        public void ConnectTo(Connector connector)
        {
            AllRefs.Insert(connector);
            connector.AllRefs.Insert(this);
        }
        public bool IsConnectedTo(Connector connector) => AllRefs.Contains(connector);
    }
}
