/*
 * Pairs a command type with its matching Revit command type.
 */
using System;

namespace RalviNix.Revit.CompositeApplication.Common.Services;

public interface ICommandTypeInfo
{
    Type CommandType { get; }

    Type RevitCommandType { get; }
}
