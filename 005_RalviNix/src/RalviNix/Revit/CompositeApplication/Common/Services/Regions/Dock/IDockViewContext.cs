/*
 * Gives a docked view the current Revit View and Document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions.Dock;

public interface IDockViewContext
{
    View View { get; }

    Document Document { get; }
}
