/*
 * Ribbon action naming a command type with string name/value parameters.
 */
using System.Collections.Generic;

namespace RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

public interface IRibbonCommandAction : IRibbonAction
{
    string CommandTypeName { get; }

    IDictionary<string, string> CommandParameters { get; }
}
