/*
 * Setting validation that warns when another tag in the shared list uses the same tag type id and
 * selects at least one of the same element types. Tags whose type is invalid are skipped.
 */
using RalviNix.SmartAnnotation.Models.SettingTemplate;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SmartAnnotation.Views;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.Exceptions.SettingErrors;

class DuplicateTagTypeValidation : ITagSettingValidation
{
  private readonly IList<ElementTag> _allTags;

  public DuplicateTagTypeValidation(IList<ElementTag> allTags)
  {
    // A null list becomes an empty one, so Validate then finds no duplicates and returns a valid
    // result.
    _allTags = allTags ?? new List<ElementTag>();
  }

  public TagSettingValidationResult Validate(ElementTag tag)
  {
    // skip if tag type is not valid
    if (tag.TagPropertiesViewModel.TagType.IsValid is false) return TagSettingValidationResult.ValidResult;

    // Only the first other tag with a matching TagId is examined, and Equals excludes the tag
    // itself. Any later match is not looked at.
    var duplicatedTagType = _allTags
      .FirstOrDefault(t => t.TagPropertiesViewModel.TagType.TagId == tag.TagPropertiesViewModel.TagType.TagId && t.Equals(tag) is not true);

    if (duplicatedTagType is null) return TagSettingValidationResult.ValidResult;

    // Intersect uses the default equality of ElementTypeSelectModel. For example, if both tags
    // select one common type, the intersection is non-empty and a warning results.
    IEnumerable<ElementTypeSelectModel> intersection = duplicatedTagType.TagPropertiesViewModel.GetSelectedElementTypes()
      .Intersect(tag.TagPropertiesViewModel.GetSelectedElementTypes());

    bool haveElementsElementFilter = intersection.Any();

    if (haveElementsElementFilter is false) return TagSettingValidationResult.ValidResult;

    return new TagSettingValidationResult(false, new DuplicateTagTypeWarning());
  }
}
