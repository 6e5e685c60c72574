// Stand-in for Revit's Autodesk.Revit.DB.ConnectorManager: the connectors of an MEP element.
namespace Autodesk.Revit.DB
{
    public class ConnectorManager
    {
        public ConnectorSet Connectors { get; } = new ConnectorSet();
        public ConnectorSet UnusedConnectors
        {
            get
            {
                var set = new ConnectorSet();
                foreach (Connector connector in Connectors)
                    if (!connector.IsConnected)
                        set.Insert(connector);
                return set;
            }
        }
        public Element Owner { get; set; }
        public Connector Lookup(int index) => Connectors.Cast<Connector>().FirstOrDefault(c => c.Id == index);
    }
}
