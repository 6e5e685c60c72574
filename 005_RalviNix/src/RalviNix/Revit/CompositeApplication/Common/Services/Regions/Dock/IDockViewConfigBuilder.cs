/*
 * Fluent builder for IDockViewConfig: each setter returns the builder so calls chain, and Build
 * produces the finished config.
 */
using System;

using Autodesk.Revit.UI;

namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions.Dock;

public interface IDockViewConfigBuilder
{
    IDockViewConfigBuilder Context(object context);

    IDockViewConfigBuilder Title(string title);

    IDockViewConfigBuilder ViewId(Guid id);

    /// <summary>
    /// String overload of ViewId next to the Guid one, while IViewConfig exposes ViewId as a
    /// nullable Guid.
    /// </summary>
    IDockViewConfigBuilder ViewId(string id);

    IDockViewConfigBuilder ConfigResolver(IViewConfigResolver configResolver);

    IDockViewConfigBuilder MinimumWidth(int minimumWidth);

    IDockViewConfigBuilder MinimumHeight(int minimumHeight);

    IDockViewConfigBuilder DockPosition(DockPosition dockPosition);

    /// <summary>
    /// Takes no argument, so it can only switch the flag on; the builder has no setter for Global.
    /// </summary>
    IDockViewConfigBuilder ForceShow();

    IDockViewConfig Build();
}
