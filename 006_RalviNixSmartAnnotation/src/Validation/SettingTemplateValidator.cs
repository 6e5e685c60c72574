/*
 * Checks a setting template against the tag types in the repository's TagTypesLookup. Each tag
 * setting whose TagId is missing adds one Error-severity failure naming its category and title, so
 * the result is valid only when every TagId is found.
 */
using System.Linq;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.Repositories;

namespace RalviNix.SmartAnnotation.Validation
{
    /// <summary>
    /// A template can run only when every tag type its tag settings name is loaded in the document.
    /// </summary>
    internal class SettingTemplateValidator : IValidator<SettingTemplateModel>
    {
        private readonly ITagTypeRepository _tagTypeRepository;

        public SettingTemplateValidator(ITagTypeRepository tagTypeRepository)
        {
            _tagTypeRepository = tagTypeRepository;
        }

        public ValidationResult Validate(SettingTemplateModel model)
        {
            var result = new ValidationResult();
            // A null TagSettings is read as empty and gives a result with no errors, which is
            // valid.
            foreach (var tagSetting in model.TagSettings ?? Enumerable.Empty<TagSettingModel>())
            {
                if (!_tagTypeRepository.TagTypesLookup.Contains(tagSetting.TagId))
                    result.Errors.Add(new ValidationFailure($"{Resources.TagTypeNotExistsWarningMessage} ({tagSetting.ElementCategory}: {tagSetting.TagTitle})"));
            }
            return result;
        }
    }
}
