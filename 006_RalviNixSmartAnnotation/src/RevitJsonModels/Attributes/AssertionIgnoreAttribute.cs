/*
 * Marker attribute, allowed only on properties, that carries no data of its own.
 */
using System;

namespace RalviNix.SmartAnnotation.RevitJsonModels.Attributes;

[AttributeUsage(AttributeTargets.Property)]
public class AssertionIgnoreAttribute : Attribute
{
}
