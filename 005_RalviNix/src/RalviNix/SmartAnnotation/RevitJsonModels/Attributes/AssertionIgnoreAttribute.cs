/*
 * Marks properties only; the AttributeUsage defaults allow one use per property and let the
 * attribute be inherited.
 */
using System;

namespace RalviNix.SmartAnnotation.RevitJsonModels.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AssertionIgnoreAttribute : Attribute
    {
    }
}
