// Stand-in for Revit's Autodesk.Revit.DB.ConnectorManager: the connectors an MEP element owns.
namespace Autodesk.Revit.DB
{
    public class ConnectorManager
    {
        private readonly List<Connector> _connectors = new List<Connector>();

        public ConnectorManager(Element owner)
        {
            Owner = owner;
        }

        public Element Owner { get; set; }
        public ConnectorSet Connectors => new ConnectorSet(_connectors);
        public ConnectorSet UnusedConnectors => new ConnectorSet(_connectors.Where(c => !c.IsConnected));

        /// <summary>Adds a connector at a point (host and tests build models with it).</summary>
        public Connector Add(XYZ origin)
        {
            var connector = new Connector(Owner, origin) { Id = _connectors.Count };
            _connectors.Add(connector);
            return connector;
        }

        public Connector Lookup(int index) => _connectors.FirstOrDefault(c => c.Id == index);
    }
}
