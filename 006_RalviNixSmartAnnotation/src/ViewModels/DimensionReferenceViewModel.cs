/*
 * Describes one dimension reference option: an id, a Revit category, a title and the placements it
 * allows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.ViewModels;

public class DimensionReferenceViewModel : BaseViewModel
{
    public IReadOnlyList<DimensionPlacement> Placements { get; set; }
    public Guid Id { get; }
    public string Title { get; }
    public BuiltInCategory Category { get;}

    public DimensionReferenceViewModel( Guid id, BuiltInCategory category, string title, IEnumerable<DimensionPlacement> placements )
    {
        Id = Guid.Parse(id.ToString());
        Title = title;
        Category = category;
        Placements = placements.ToList();
    }

    /// <summary>
    /// Equality and the hash code depend only on Id, compared through its string form. Two
    /// instances with the same id match as list items or dictionary keys regardless of title or
    /// placements.
    /// </summary>
    public override bool Equals(Object obj)
    {
        return Id.ToString() == ( obj as DimensionReferenceViewModel )?.Id.ToString();
    }

    public override int GetHashCode()
    {
        return Id.ToString().GetHashCode();
    }
}
