// Stand-in for Revit's Autodesk.Revit.DB.ConnectorSetIterator: walks a connector set.
namespace Autodesk.Revit.DB
{
    public class ConnectorSetIterator
    {
        private readonly IEnumerator<Connector> _enumerator;
        public ConnectorSetIterator(IEnumerable<Connector> items) => _enumerator = items.GetEnumerator();
        public object Current => _enumerator.Current;
        public bool MoveNext() => _enumerator.MoveNext();
        public void Reset() => _enumerator.Reset();
    }
}
