/*
 * Treats two Revit elements as equal when their integer element ids match, so sets and Distinct
 * can merge copies of an element.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Helpers
{
    public class ElementCompare : IEqualityComparer<Element>
    {
        public bool Equals(Element x, Element y)
        {
            // Two nulls compare equal, while a null and a non-null element never do.
            return x?.Id.IntegerValue == y?.Id.IntegerValue;
        }

        public int GetHashCode(Element obj)
        {
            return obj?.Id.IntegerValue ?? 0;
        }
    }
}
