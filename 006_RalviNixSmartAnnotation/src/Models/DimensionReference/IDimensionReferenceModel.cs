/*
 * Each dimension reference model has a Guid identity, a title, one built-in category and a
 * read-only list of allowed placements.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Models.DimensionReference
{
    public interface IDimensionReferenceModel
    {
        BuiltInCategory Category { get; }
        IReadOnlyList<DimensionPlacement> Placements { get; }
        Guid Id { get; }
        string Title { get; }
    }
}
