using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RalviNix.SmartAnnotation.Comparers
{
    /// <summary>
    /// Two objects are equal when every property marked [IncludeInCompare] holds equal values.
    /// Collections are equal item by item; items (and values) of classes that keep the default
    /// reference equality are compared by their public properties instead.
    /// </summary>
    internal class PropertyBasedEqualityComparer : IEqualityComparer<object>
    {
        public new bool Equals(object x, object y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x is null || y is null || x.GetType() != y.GetType()) return false;

            return ComparedProperties(x.GetType()).All(p => AreEqual(p.GetValue(x), p.GetValue(y), 0));
        }

        public int GetHashCode(object obj)
        {
            return obj is null ? 0 : obj.GetType().GetHashCode();
        }

        private static IEnumerable<PropertyInfo> ComparedProperties(Type type)
        {
            return type.GetProperties().Where(p => p.GetCustomAttribute<IncludeInCompareAttribute>() != null);
        }

        private static bool AreEqual(object a, object b, int depth)
        {
            if (ReferenceEquals(a, b) || object.Equals(a, b)) return true;
            if (a is null || b is null || a.GetType() != b.GetType()) return false;

            if (a is IEnumerable first && b is IEnumerable second && a is not string)
            {
                var left = first.Cast<object>().ToList();
                var right = second.Cast<object>().ToList();
                return left.Count == right.Count && left.Zip(right, (l, r) => AreEqual(l, r, depth + 1)).All(e => e);
            }

            var type = a.GetType();
            var keepsReferenceEquality = type.GetMethod(nameof(Equals), new[] { typeof(object) })?.DeclaringType == typeof(object);
            if (!keepsReferenceEquality || depth > 2) return false;

            return type.GetProperties()
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .All(p => AreEqual(p.GetValue(a), p.GetValue(b), depth + 1));
        }
    }
}
