// Stand-in for Revit's Autodesk.Revit.DB.ConnectorSet: a set of connectors.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class ConnectorSet : IEnumerable
    {
        private readonly List<Connector> _items;

        public ConnectorSet() : this(Enumerable.Empty<Connector>()) { }

        /// <summary>
        /// Revit's ConnectorSet has only the empty constructor; this extra one keeps each distinct
        /// connector once.
        /// </summary>
        public ConnectorSet(IEnumerable<Connector> connectors)
        {
            _items = connectors.Distinct().ToList();
        }

        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public void Insert(Connector connector)
        {
            if (!_items.Contains(connector))
                _items.Add(connector);
        }
        public bool Contains(Connector connector) => _items.Contains(connector);
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
        public ConnectorSetIterator ForwardIterator() => new ConnectorSetIterator(_items);
    }
}
