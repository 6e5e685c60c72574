/*
 * Converts a version-1 template to version 2 through a JSON round trip, then fills in fields that
 * the new shape adds or renames. Avoided families come from the source object itself rather than
 * the copy. Their Selected flag is inverted in place, so the source template is changed too and
 * shares those objects with the result.
 */
using RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using LegacyVersion = RalviNix.SmartAnnotation.Models.SettingTemplate.Versions.SettingTemplateModelV1;
using NewVersion = RalviNix.SmartAnnotation.Models.SettingTemplate.Versions.SettingTemplateModelV2;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate.Migrations
{
    /// <summary>
    /// Mapping .AnnotationSetting from legacy model to new model
    /// </summary>
    internal class MigrationV1ToV2 : ISettingTemplateMigration<LegacyVersion, NewVersion>
    {
        public NewVersion Migrate(LegacyVersion sourceTemplate)
        {
            var serializedTemplate = JsonConvert.SerializeObject(sourceTemplate);
            var template = JsonConvert.DeserializeObject<NewVersion>(serializedTemplate);

            foreach (var tagSetting in template.TagSettings)
            {
                // Any tag that covered Normal elements now also covers Offset.
                if (tagSetting.DirectionFilter.HasFlag(ElementDirection.Normal))
                    tagSetting.DirectionFilter |= ElementDirection.Offset; // Fix for Pressure pipe & Piping Systems
            }

            foreach (var dimSetting in template.DimensionSettings)
            {
                // Every dimension setting gets fixed values that overwrite whatever was copied:
                // Normal direction only, no upper distance limit, a minimum distance of 0.01, and
                // no minimum run length.
                dimSetting.DirectionFilter = ElementDirection.Normal;
                dimSetting.MaxDistanceFilter = double.MaxValue;
                dimSetting.MinDistanceFilter = 0.01;
                dimSetting.MinRunLengthFilter = 0;
            }

            template.AvoidLinkElements = sourceTemplate.MaskLinkElements;
            template.FamiliesToAvoid = new List<FamilyTypeSelectModel>();

            // FIX for WIE-2058
            foreach (var family in sourceTemplate.MaskedFamilies ?? new List<FamilyTypeSelectModel>())
            {
                // A family that was not masked becomes a family to avoid, and one that was masked
                // becomes one not to avoid.
                family.Selected = !family.Selected;
                template.FamiliesToAvoid.Add(family);
            }

            // FIX for Element Name of Old template to TypeName in New Template
            foreach (var tag in template.TagSettings)
            {
                // Null lists become empty so that later code can iterate them.
                if (tag.FamilyTypes == null)
                    tag.FamilyTypes = new List<ElementTypeSelectModel>();
                // Entries with no TypeName take their Name instead.
                foreach (var element in tag.FamilyTypes.Where(t => string.IsNullOrEmpty(t.TypeName)))
                {
                    element.TypeName = element.Name;
                }
            }

            return template;
        }
    }
}
