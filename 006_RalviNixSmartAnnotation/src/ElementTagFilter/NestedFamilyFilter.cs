using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;

namespace RalviNix.SmartAnnotation.ElementTagFilter;

/// <summary>
/// Represents a filter used to determine whether an element is nested.
/// </summary>
internal class NestedFamilyFilter : IElementTagFilter
{
    /// <summary>
    /// Determines whether a given element should be allowed based on the tag setting.
    /// </summary>
    /// <param name="element">The element to be checked.</param>
    /// <param name="tagSetting">The tag setting.</param>
    /// <returns>True if the element should be allowed, otherwise false.</returns>
    public bool AllowElement(Element element, TagSettingModel tagSetting) =>
        tagSetting.TagElementsInNestedFamilies ||
        element is not FamilyInstance { SuperComponent: not null };

    /// <summary>
    /// The name of the filter.
    /// </summary>
    public string Name { get; } = Resources.NestedFamilyFilterLabel;
}
