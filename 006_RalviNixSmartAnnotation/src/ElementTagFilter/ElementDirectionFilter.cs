/*
 * Tag filter that checks an element's direction in the active view against the directions enabled
 * in the tag setting. The view is captured once at construction and used for every element.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.ElementTagFilter;

internal class ElementDirectionFilter : IElementTagFilter
{
  public string Name { get; } = Resources.DirectionFilterTitle;

  private readonly View _activeView;

  public ElementDirectionFilter(View activeView)
  {
    _activeView = activeView;
  }

  public bool AllowElement(Element element, TagSettingModel tagSetting)
  {
    var direction = Elements.GetElementDirection(element, _activeView);

    // When no direction can be found for the element, it always passes. Otherwise its direction
    // flag must be set in DirectionFilter.
    return direction is null || tagSetting.DirectionFilter.HasFlag(direction);
  }
}
