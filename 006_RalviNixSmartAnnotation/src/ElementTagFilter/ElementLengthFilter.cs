/*
 * Tag filter that rejects curve-based elements shorter than the configured minimum length.
 * Elements without a LocationCurve are never checked.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.ElementTagFilter;

internal class ElementLengthFilter : IElementTagFilter
{
  public string Name { get; } = Resources.LengthFilterTitle;

  public bool AllowElement(Element element, TagSettingModel tagSetting)
  {
    // Do not check non-curve elements, length filter only works for curve elements
    if (element.Location is not LocationCurve) return true;

    // A MinLengthToIgnore of zero or less turns the check off. The comparison is strict: with a
    // minimum of 2.0, a length of 1.5 is rejected and a length of exactly 2.0 passes.
    bool lengthNotMeetsCriteria = tagSetting.MinLengthToIgnore > 0 &&
                                  Elements.GetElementLength(element) < tagSetting.MinLengthToIgnore;

    if (lengthNotMeetsCriteria) return false;

    return true;
  }
}
