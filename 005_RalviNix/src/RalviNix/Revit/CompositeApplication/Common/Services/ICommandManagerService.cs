/*
 * Keeps command registrations: fed from assemblies plus an application type, listed by Commands,
 * and looked up either by Type or by type name with string parameters. It also builds
 * IRelayCommand objects from an Action and an optional canExecute predicate, which defaults to
 * null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using RalviNix.Revit.CompositeApplication.Common.UI;

namespace RalviNix.Revit.CompositeApplication.Common.Services;

public interface ICommandManagerService
{
    IEnumerable<ICommandInfo> Commands { get; }

    ICommandTypeInfo ResolveCommandTypeInfo(string commandTypeName, IDictionary<string, string> commandParameters);

    ICommandInfo GetCommandInfo(Type commandType);

    void RegisterCommandTypes(IEnumerable<Assembly> assemblies, Type applicationType);

    IRelayCommand CreateRelayCommand(Action execute, Func<bool>? canExecute = null);
}
