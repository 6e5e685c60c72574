/*
 * Holds the ExternalCommandData and ElementSet of a command run; the setters are internal, so only
 * this assembly can assign them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RalviNix.Revit.CompositeApplication.Common.Services;

public interface ICommandExecutionContext
{
    ExternalCommandData ExternalCommand { get; internal set; }

    ElementSet Elements { get; internal set; }
}
