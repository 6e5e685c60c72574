using System;

namespace RalviNix.Revit.CompositeApplication.Common.Attributes;

/// <summary>
/// Marks a class the container registers; IDependencyInfo.DependencyAttribute holds the one found.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class DependencyAttribute : Attribute
{
}
