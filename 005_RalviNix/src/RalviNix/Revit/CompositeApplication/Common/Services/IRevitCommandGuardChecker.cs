/*
 * Internal check deciding from ExternalCommandData whether a command may run.
 */
using Autodesk.Revit.UI;

namespace RalviNix.Revit.CompositeApplication.Common.Services;

internal interface IRevitCommandGuardChecker
{
    bool CanExecute(ExternalCommandData commandInfo);
}
