/*
 * First step of a button build: picking the command by type name, by Type, or by generic
 * IRevitCommand type, each with an optional Guid id, moves on to the command-provided builder.
 */
using System;

using RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

namespace RalviNix.Revit.CompositeApplication.Common.UI;

public interface IPushButtonBuilder<out TBack>
{
    IPushButtonCommandProvidedBuilder<TBack> Command(string commandTypeName, Guid? id = null);

    IPushButtonCommandProvidedBuilder<TBack> Command(Type type, Guid? id = null);

    IPushButtonCommandProvidedBuilder<TBack> Command<TCommand>(Guid? id = null) where TCommand : IRevitCommand;
}
