/*
 * Dock view settings on top of IViewConfig: optional minimum size and position, plus ForceShow and
 * Global flags.
 */
using Autodesk.Revit.UI;

namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions.Dock;

public interface IDockViewConfig : IViewConfig
{
    int? MinimumWidth { get; }

    int? MinimumHeight { get; }

    DockPosition? DockPosition { get; }

    bool ForceShow { get; }

    bool Global { get; }
}
