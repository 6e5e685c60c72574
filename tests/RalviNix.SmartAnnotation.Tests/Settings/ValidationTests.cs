/*
 * Checks that SettingTemplateValidator rejects a template that names a tag type not loaded in the
 * document. LoadedTagTypes offers one tag type, id 11, through every ITagTypeRepository member.
 * The template's id 12 therefore has no match, while id 11 does.
 */
using System.Collections.Generic;
using System.Linq;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Validation;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests.Settings
{
    public class ValidationTests
    {
        /// <summary>The tag types loaded in the document (TagTypeRepository itself reads ja.wn through the category table).</summary>
        private class LoadedTagTypes : ITagTypeRepository
        {
            public IReadOnlyCollection<TagTypeModel> DocumentTagTypes { get; } = new[] { new TagTypeModel("Duct Size Tag") { TagId = 11 } };
            public IReadOnlyCollection<TagTypeModel> TargetCategoryTagFamilySymbolList => DocumentTagTypes;
            public IReadOnlyCollection<TagTypeModel> DocumentMultiCategoryTagFamilySymbolList => DocumentTagTypes;
            /// <summary>
            /// Groups the loaded types by TagId so that a setting's id can be matched against them.
            /// </summary>
            public ILookup<long, TagTypeModel> TagTypesLookup => DocumentTagTypes.ToLookup(t => t.TagId);
        }

        [Fact]
        public void A_template_naming_a_tag_type_not_loaded_is_invalid()
        {
            var template = new SettingTemplateModel
            {
                TagSettings = [new TagSettingModel { TagId = 11 }, new TagSettingModel { TagId = 12, ElementCategory = "OST_PipeCurves", TagTitle = "Pipe Tag" }]
            };

            var result = new SettingTemplateValidator(new LoadedTagTypes()).Validate(template);

            Assert.False(result.IsValid);
            // Only the setting with id 12 yields an error, and its message ends with the element
            // category and tag title in parentheses.
            Assert.EndsWith("(OST_PipeCurves: Pipe Tag)", result.Errors.Single().Message);
        }
    }
}
