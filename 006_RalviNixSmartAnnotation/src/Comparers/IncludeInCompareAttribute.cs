/*
 * Marks properties, possibly several times each; because Inherited is false, lookups that include
 * inherited members do not find it on overriding properties.
 */
using System;

namespace RalviNix.SmartAnnotation.Comparers
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    internal class IncludeInCompareAttribute : Attribute
    {
    }
}
