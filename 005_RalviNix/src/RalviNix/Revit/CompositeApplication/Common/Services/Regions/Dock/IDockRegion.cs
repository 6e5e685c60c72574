/*
 * Region for docked views, queried by Guid view id for presence and visibility, and initialized
 * from dependency descriptions.
 */
using System;
using System.Collections.Generic;

namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions.Dock;

public interface IDockRegion : IRegion
{
    bool IsVisible(Guid viewId);

    bool ContainsView(Guid viewId);

    void Initialize(IEnumerable<IDependencyInfo> dependencies);
}
