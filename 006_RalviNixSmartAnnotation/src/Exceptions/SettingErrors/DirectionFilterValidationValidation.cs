// Ignore Spelling: Validator

using System.Linq;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Views;

namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors;

/// <summary>
/// Setting validation that flags a tag whose direction filter has options but none of them
/// selected. It applies only when the first lookup entry for the tag type's category is a curve
/// element. If that entry is missing or is not a curve element, or the filter list is empty, the
/// tag is valid.
/// </summary>
class DirectionFilterValidationValidation : ITagSettingValidation
{
  public TagSettingValidationResult Validate(ElementTag tag)
  {
    var category = tag.TagPropertiesViewModel.TagType.Category;

    var element = ElementTypeRepository.MechanicalTagsLookup[category].FirstOrDefault();

    if (element is not { IsCurveElement: true }) return TagSettingValidationResult.ValidResult;

    // if there are any checks and all of them are unchecked
    if (tag.TagPropertiesViewModel.DirectionFilter.Any() is true &&
        tag.TagPropertiesViewModel.DirectionFilter.All(v => v.Selected is false))
    {
      return new TagSettingValidationResult(false, new TagDirectionFilterWarning());
    }

    return TagSettingValidationResult.ValidResult;
  }
}
