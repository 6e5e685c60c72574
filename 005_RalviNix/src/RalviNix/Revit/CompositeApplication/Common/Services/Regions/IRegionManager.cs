/*
 * Four AddToRegion overloads: view type as a Type or generic parameter, with or without an
 * IViewConfig, each returning object.
 */
using System;

namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions;

public interface IRegionManager
{
    object AddToRegion(IRegion region, Type viewType);

    object AddToRegion(IRegion region, Type viewType, IViewConfig viewConfig);

    object AddToRegion<TView>(IRegion region);

    object AddToRegion<TView>(IRegion region, IViewConfig viewConfig);
}
