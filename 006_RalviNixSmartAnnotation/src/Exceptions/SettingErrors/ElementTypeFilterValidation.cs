/*
 * Setting validation that warns when a tag offers element types but none is selected.
 */
using System.Linq;
using RalviNix.SmartAnnotation.Views;

namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors;

class ElementTypeFilterValidation : ITagSettingValidation
{
  public TagSettingValidationResult Validate(ElementTag tag)
  {
    // A tag with no element types at all passes, since the first condition is then false.
    if (tag.TagPropertiesViewModel.ElementTypes.Any() &&
        tag.TagPropertiesViewModel.GetSelectedElementTypes().Any() is not true)
    {
      return new TagSettingValidationResult(false, new TagInvalidElementTypeWarning());
    }

    return TagSettingValidationResult.ValidResult;
  }
}
