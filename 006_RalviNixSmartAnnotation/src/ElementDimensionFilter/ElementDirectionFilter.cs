using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;

namespace RalviNix.SmartAnnotation.ElementDimensionFilter;

/// <summary>
/// Represents a filter used to determine if an element can be dimensioned based on the <see cref="ElementDirection"/>.
/// </summary>
internal class ElementDirectionFilter : IElementDimensionFilter
{
    private readonly View _activeView;

    /// <summary>
    /// Initializes a new instance of the <see cref="ElementDirectionFilter"/> class.
    /// </summary>
    /// <param name="activeView">Current active dimension view.</param>
    public ElementDirectionFilter(View activeView)
    {
        _activeView = activeView;
    }

    /// <summary>
    /// Determines whether a given element should be allowed based on the dimension settings.
    /// </summary>
    /// <param name="element">The element to be checked.</param>
    /// <param name="dimensionSetting">The dimension settings.</param>
    /// <returns>True if the element should be allowed, otherwise false.</returns>
    public bool AllowElement(Element element, DimensionSettingModel dimensionSetting)
    {
        var direction = dimensionSetting.DirectionFilter;
        // A null direction means the element's direction in the view could not be determined; such
        // elements are always allowed.
        var elementDirection = Elements.GetElementDirection(element, _activeView);

        // A Normal direction filter also admits elements with an Offset direction.
        if (direction.HasFlag(ElementDirection.Normal))
        {
            // Widened on a local copy, so the stored setting is not changed.
            direction |= ElementDirection.Offset;
        }

        // Passes when the element's direction is among the flags set in the filter.
        return !elementDirection.HasValue || direction.HasFlag(elementDirection);
    }
}
