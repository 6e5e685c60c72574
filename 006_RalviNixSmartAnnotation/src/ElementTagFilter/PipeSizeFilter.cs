using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;

namespace RalviNix.SmartAnnotation.ElementTagFilter;

/// <summary>
/// Represents a filter used to skip pipes smaller than the configured size.
/// </summary>
internal class PipeSizeFilter : IElementTagFilter
{
    /// <summary>
    /// Determines whether a given element diameter should be allowed based on the tag setting.
    /// </summary>
    /// <param name="element">The element to be checked.</param>
    /// <param name="tagSetting">The tag setting.</param>
    /// <returns>True if the element diameter should be allowed, otherwise false.</returns>
    public bool AllowElement(Element element, TagSettingModel tagSetting)
    {
        if (element is Pipe || element is Duct)
        {
            if (element is Pipe pipe)
            {
                // A MinSizeToIgnore of zero or less turns the filter off. Only pipes are compared;
                // ducts always pass.
                if (tagSetting.MinSizeToIgnore > 0)
                {
                    // The diameter is compared directly to the setting in the same units, so a
                    // pipe exactly at the limit is kept.
                    return pipe.Diameter >= tagSetting.MinSizeToIgnore;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The name of the filter.
    /// </summary>
    public string Name { get; } = Resources.SizeFilterTitle;
}
