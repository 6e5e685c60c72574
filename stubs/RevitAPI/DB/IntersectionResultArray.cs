// Stand-in for Revit's Autodesk.Revit.DB.IntersectionResultArray.
using System.Collections;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Unlike Revit's array, this stub offers no indexer.
    /// </summary>
    public class IntersectionResultArray : IEnumerable
    {
        private readonly List<IntersectionResult> _items = new List<IntersectionResult>();

        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public void Append(IntersectionResult item) => _items.Add(item);
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
