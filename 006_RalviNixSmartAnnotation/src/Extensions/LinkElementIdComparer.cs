using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Extensions
{
    /// <summary>
    /// Two ids are equal when they name the same host element, or the same element of the same link
    /// instance.
    /// </summary>
    public class LinkElementIdComparer : IEqualityComparer<LinkElementId>
    {
        public bool Equals(LinkElementId x, LinkElementId y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x is null || y is null) return false;
            return x.HostElementId == y.HostElementId
                   && x.LinkInstanceId == y.LinkInstanceId
                   && x.LinkedElementId == y.LinkedElementId;
        }

        public int GetHashCode(LinkElementId obj)
        {
            unchecked
            {
                var hash = obj.HostElementId.GetHashCode();
                hash = hash * 397 ^ obj.LinkInstanceId.GetHashCode();
                return hash * 397 ^ obj.LinkedElementId.GetHashCode();
            }
        }
    }
}
