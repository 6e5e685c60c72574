/*
 * Two elements are equal when both are null, or when they share runtime type, id and document. The
 * hash uses only id and document, so equal elements hash alike.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Extensions
{
    internal class ElementEqualityComparer : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null)) return false;
            if (ReferenceEquals(y, null)) return false;
            if (x.GetType() != y.GetType()) return false;
            return Equals(x.Id, y.Id) && Equals(x.Document, y.Document);
        }

        public int GetHashCode(Element obj)
        {
            if (ReferenceEquals(obj, null)) return 0;

            unchecked
            {
                // The id and document hashes are combined by multiplying by 397 and XOR-ing;
                // unchecked lets the product wrap on overflow instead of throwing.
                var hashCode = (obj.Id != null ? obj.Id.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (obj.Document != null ? obj.Document.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
