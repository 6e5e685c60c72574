/*
 * Collects dimension models into one group and derives the group's orientation and target category
 * from its first dimension.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;

namespace RalviNix.SmartAnnotation.Models;

public class DimensionGroup
{
    public DimensionGroup()
    {
        Dimensions = new List<DimensionModel>();
    }

    public List<DimensionModel> Dimensions { get; set; }

    /// <summary>
    /// Rebuilt on every read from the Guid of each dimension's second reference, so repeated Guids
    /// collapse into one entry.
    /// </summary>
    public HashSet<string> TargetReferences
    {
        get
        {
            var list = Dimensions.Select(d => d.SecondReference.Guid).OrderBy(d => d);
            return new HashSet<string>(list);
        }
    }

    /// <summary>
    /// An empty group reports None.
    /// </summary>
    public ElementOrientation Orientation => Dimensions.FirstOrDefault()?.Orientation ?? ElementOrientation.None;

    /// <summary>
    /// An empty group, or a first reference element with no category, reports INVALID.
    /// </summary>
    public BuiltInCategory TargetReferenceCategory =>
        Dimensions?.FirstOrDefault()?.SecondReference.Element.Category?.ToBuiltInCategory() ??
        BuiltInCategory.INVALID;
}
