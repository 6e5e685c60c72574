/*
 * Resolves by Type or generic type, plainly or scoped; BeginScope returns an IDisposable handle.
 */
using System;

namespace RalviNix.Revit.CompositeApplication.Common.Services;

public interface IContainer
{
    object Get(Type type);

    T Get<T>() where T : class;

    object GetScope(Type type);

    T GetScope<T>() where T : class;

    IDisposable BeginScope();
}
