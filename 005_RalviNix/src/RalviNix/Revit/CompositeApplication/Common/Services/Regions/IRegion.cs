/*
 * Adds a view by Type with a config and returns an object.
 */
using System;

namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions;

public interface IRegion
{
    object AddView(Type viewType, IViewConfig viewConfig);
}
