/*
 * Tag filter that, when the setting limits tagging to the associated level, accepts only elements
 * whose bounding-box top lies above the active view's generating level. The level elevation is
 * read once in the constructor and reused for every element checked.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Repositories;
using System;
using System.Linq;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.ElementTagFilter;

internal class ElementLevelFilter : IElementTagFilter
{
  public string Name { get; } = Resources.LevelFilterLabel;

  private readonly Document _document;
  private readonly View _activeView;
  private readonly double viewLevelElevation;

  public ElementLevelFilter(Document document, View activeView)
  {
    _document = document;
    _activeView = activeView;

    var activeViewLevel = _activeView.GenLevel;

    if (activeViewLevel is null)
    {
      // NaN marks a view with no generating level, and AllowElement then lets every element pass.
      viewLevelElevation = double.NaN;
    }
    else
    {
      viewLevelElevation = activeViewLevel.ProjectElevation;
    }
  }

  public bool AllowElement(Element element, TagSettingModel tagSetting)
  {
    if (!tagSetting.TagElementsInAssociatedLevelOnly || double.IsNaN(viewLevelElevation)) return true;
    // Passing null asks for the model-space bounding box rather than a view-specific one. Elements
    // with no box pass.
    var bBox = element.get_BoundingBox(null);
    if (bBox is null) return true;
    // Taking the larger Z of the two corners gives the top of the box, whichever corner holds it.
    double currentMapZ = Math.Max(bBox.Max.Z, bBox.Min.Z);

    // The top is compared with the level elevation using a 0.001 tolerance. For example, a level
    // at 10.0 and a box top at 9.5 give false, so the element is rejected.
    if (currentMapZ.IsGreaterThan(viewLevelElevation, 0.001))
    {
      return true;
    }

    return false;
  }
}
