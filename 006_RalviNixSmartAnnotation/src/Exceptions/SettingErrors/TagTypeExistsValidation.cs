/*
 * Setting validation that returns a tag-type-missing warning whenever the tag type reports IsValid
 * as false.
 */
using RalviNix.SmartAnnotation.Views;

namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors;

class TagTypeExistsValidation : ITagSettingValidation
{
  public TagSettingValidationResult Validate(ElementTag tag)
  {
    if (!tag.TagPropertiesViewModel.TagType.IsValid)
    {
      return new TagSettingValidationResult(false, new TagTypeNotExistsWarning());
    }

    return TagSettingValidationResult.ValidResult;
  }
}
