/*
 * Marks a ribbon item with a nullable Guid id.
 */
using System;

namespace RalviNix.Revit.CompositeApplication.Common.UI.Ribbon;

public interface IIdentifiedItem
{
    Guid? Id { get; }
}
