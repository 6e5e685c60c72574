/*
 * Exposes an Initialize method and a parameterless Reinitialize event.
 */
using System;

namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions.Dock;

public interface IDockViewInitializeAware
{
    event EventHandler Reinitialize;

    void Initialize();
}
