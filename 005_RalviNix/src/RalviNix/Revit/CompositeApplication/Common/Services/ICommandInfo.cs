/*
 * Describes a registered command: its name, command type, matching Revit command type, dynamic
 * flag and application assembly.
 */
using System;
using System.Reflection;

namespace RalviNix.Revit.CompositeApplication.Common.Services;

public interface ICommandInfo
{
    string Name { get; }

    Type CommandType { get; }

    bool IsDynamic { get; }

    Type RevitCommandType { get; }

    Assembly ApplicationAssembly { get; }
}
