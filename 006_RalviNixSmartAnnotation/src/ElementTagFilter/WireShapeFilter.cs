using Autodesk.Revit.DB.Electrical;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using RalviNix.SmartAnnotation.Properties;

namespace RalviNix.SmartAnnotation.ElementTagFilter;

/// <summary>
/// Represents a filter used to determine if a wire has one of the selected shapes.
/// </summary>
internal class WireShapeFilter : IElementTagFilter
{
    /// <summary>
    /// Checks if a wire has one of the shapes selected in the tag settings.
    /// </summary>
    /// <param name="element">The element to check.</param>
    /// <param name="tagSetting">The tag settings to compare against.</param>
    /// <returns><c>true</c> if the element is not a wire or its shape is selected, <c>false</c> otherwise.</returns>
    public bool AllowElement(Autodesk.Revit.DB.Element element, TagSettingModel tagSetting)
    {
        if (element is Wire wire)
        {
            // Wire shapes are compared as flags, so the setting may hold several shapes at once; a
            // setting with no flags set rejects every wire.
            var shape = Elements.GetWireShape(wire);
            return tagSetting.WireShapeFilter.HasFlag(shape);
        }

        // Non-wire elements always pass.
        return true;
    }

    /// <summary>
    /// The name of the filter.
    /// </summary>
    public string Name { get; } = Resources.WireShapeTitle;
}
