// Stand-in for Revit's Autodesk.Revit.DB.ReferenceArray.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class ReferenceArray : IEnumerable
    {
        private readonly List<Reference> _items = new List<Reference>();

        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        /// <summary>
        /// Get only here; Revit's indexer can also set items.
        /// </summary>
        public Reference this[int index] => _items[index];
        public void Append(Reference reference) => _items.Add(reference);
        public void Clear() => _items.Clear();
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
