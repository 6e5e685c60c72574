// Stand-in for Revit's Autodesk.Revit.DB.ConnectorSet: a set of connectors.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class ConnectorSet : IEnumerable
    {
        private readonly List<Connector> _connectors;

        public ConnectorSet() : this(Enumerable.Empty<Connector>()) { }

        public ConnectorSet(IEnumerable<Connector> connectors)
        {
            _connectors = connectors.ToList();
        }

        public int Size => _connectors.Count;
        public bool IsEmpty => _connectors.Count == 0;

        public void Insert(Connector connector) => _connectors.Add(connector);

        public IEnumerator GetEnumerator() => _connectors.GetEnumerator();
    }
}
