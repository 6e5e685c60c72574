// Stand-in for Revit's Autodesk.Revit.DB.ElementSet: a plain set of elements.
using System.Collections;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Inserting an element twice stores it twice in this stub, while Revit's ElementSet.Insert
    /// reports and skips an element already held.
    /// </summary>
    public class ElementSet : IEnumerable
    {
        private readonly List<Element> _elements = new List<Element>();

        public int Size => _elements.Count;
        public bool IsEmpty => _elements.Count == 0;

        public void Insert(Element element) => _elements.Add(element);

        public IEnumerator GetEnumerator() => _elements.GetEnumerator();
    }
}
