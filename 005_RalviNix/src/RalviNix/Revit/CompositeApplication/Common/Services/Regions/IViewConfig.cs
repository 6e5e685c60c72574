/*
 * Shared view settings: context object, optional Guid id, title and config resolver.
 */
using System;

namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions;

public interface IViewConfig
{
    object Context { get; }

    Guid? ViewId { get; }

    string Title { get; }

    IViewConfigResolver ConfigResolver { get; }
}
