/*
 * Describes one registration: service type, implementation type, lifetime mode and its
 * DependencyAttribute.
 */
using System;

using RalviNix.Revit.CompositeApplication.Common.Attributes;

namespace RalviNix.Revit.CompositeApplication.Common;

public interface IDependencyInfo
{
    Type Type { get; }

    Type ImplementationType { get; }

    InstanceMode Mode { get; }

    DependencyAttribute DependencyAttribute { get; }
}
