/*
 * Upgrades a version-0 setting template to version 1. It first rewrites the legacy object in place
 * using data read from the open Revit document, then round-trips it through JSON into the
 * version-1 type. For each tag setting, stored id lists for element types and system types become
 * full selection lists of everything the document offers, with the old ids marked selected. Filter
 * ids become filter models and direction flags are remapped. Masked families are completed and
 * re-marked. Dimension settings are converted one by one after the round trip, because their
 * element-type lists need the same expansion.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Services;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using LegacyVersion = RalviNix.SmartAnnotation.Models.SettingTemplate.Versions.SettingTemplateModelV0;
using NewVersion = RalviNix.SmartAnnotation.Models.SettingTemplate.Versions.SettingTemplateModelV1;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate.Migrations
{
    /// <summary>
    /// Mapping element types from legacy model to new model
    /// </summary>
    internal class MigrationV0ToV1 : ISettingTemplateMigration<LegacyVersion, NewVersion>
    {
        private readonly Document _document;
        private readonly IElementTypeRepository _elementTypeRepository;
        private readonly MepSystemService _systemService;
        private readonly ElementFilterService _elementFilterService;
        /// <summary>
        /// These are lazy, so the document is queried only when a step first reads .Value, and then
        /// only once for this migration object.
        /// </summary>
        private readonly Lazy<IList<FamilyTypeModel>> _allFamilyTypes;
        private readonly Lazy<IList<IElementType>> _elementTypes;

        public MigrationV0ToV1(Document document,
            IElementTypeRepository elementTypeRepos,
            SettingTemplateModel defaultSettingTemplate)
        {
            _document = document;
            _elementTypeRepository = elementTypeRepos;
            // The repository methods are bound here, but they run only on first access.
            // _allFamilyTypes is read only by the two Build helpers below.
            _allFamilyTypes = new Lazy<IList<FamilyTypeModel>>(_elementTypeRepository.GetAllFamilies);
            _elementTypes = new Lazy<IList<IElementType>>(_elementTypeRepository.GetMepTypes);
            _systemService = new MepSystemService(document);
            _elementFilterService = new ElementFilterService(document);
        }

        public NewVersion Migrate(LegacyVersion template)
        {
            foreach (var tagPosition in template.TagSettings)
            {
                // Tags without a stored id list keep whatever FamilyTypes they already have.
                // Because the list is nulled below, a tag is never expanded twice.
                if (tagPosition.ElementTypes == null)
                    continue;

                // ElementCategoryId holds a BuiltInCategory value stored as a number.
                var elementCategory = (BuiltInCategory)tagPosition.ElementCategoryId;
                var types = _elementTypes.Value
                    .Where(x => x.Category == elementCategory);

                var familyTypes = new List<ElementTypeSelectModel>();
                var selectedElementsHash = new HashSet<long>(tagPosition.ElementTypes ?? new List<long>());
                
                foreach (var type in types)
                {
                    // Every document type in the category gets an entry, selected only if its id
                    // was stored. For example, stored ids {10, 99} with document types 10 and 11
                    // give 10 selected and 11 unselected, and 99 is dropped because no type
                    // matches it.
                    var familyType = new ElementTypeSelectModel(type, selectedElementsHash.Contains(type.Id));
                    familyTypes.Add(familyType);
                }

                tagPosition.FamilyTypes = familyTypes;
                tagPosition.ElementTypes = null;

                if (string.IsNullOrEmpty(tagPosition.ElementCategory))
                    tagPosition.ElementCategory = elementCategory.ToString();

                // A category string that does not begin with the enum name is replaced by that
                // name. A string that begins with it, even with more text after, is kept as it is.
                if (!tagPosition.ElementCategory.StartsWith(elementCategory.ToString()))
                    tagPosition.ElementCategory = elementCategory.ToString();
            }

            foreach (var tagPosition in template.TagSettings)
            {
                if (tagPosition.SystemTypeFilter == null)
                    continue;

                var elementCategory = (BuiltInCategory)tagPosition.ElementCategoryId;
                // The element category is mapped to its system category, and the system types
                // offered are those of that system category.
                var elementInfo = ElementTypeRepository.MechanicalElementsLookup[elementCategory];
                var systems = _systemService.GetSystemTypesList(elementInfo.SystemCategory);
                var systemTypes = new List<SystemTypeSelectModel>();

                foreach (var system in systems)
                {
                    // Every system gets an entry; Selected is true only when its id appeared in
                    // the old filter list.
                    if (tagPosition.SystemTypeFilter.Contains(system.Id))
                    {
                        var mappedSystem = new SystemTypeSelectModel(system.Id, system.Name, true);
                        systemTypes.Add(mappedSystem);
                    }
                    else
                    {
                        var newSystem = new SystemTypeSelectModel(system.Id, system.Name, false);
                        systemTypes.Add(newSystem);
                    }
                }

                tagPosition.SystemTypes = systemTypes;
                tagPosition.SystemTypeFilter = null;
            }

            // Migration ElementFilters
            var filterCategories = new Lazy<List<ParameterFilterElement>>(_elementFilterService.GetFilters);
            // Filters are fetched from the document only if some tag has a positive filter id. An
            // id of zero or less means no filter.
            foreach (var tagPosition in template.TagSettings)
            {
                if (tagPosition.ElementFilterId <= 0) continue;
                var filter = filterCategories.Value
                    .FirstOrDefault(f => f.Id.GetIDValue() == tagPosition.ElementFilterId);
                // If the stored id matches no filter in the document, ElementFilter is left
                // unchanged.
                if (filter != null)
                    tagPosition.ElementFilter = new ElementFilterModel(filter.Id.GetIDValue(), filter.Name);
            }

            // With no masked list, every family in the document is added; the default bool leaves
            // each one unselected.
            if (template.MaskedFamilies is null)
                template.MaskedFamilies = BuildEmptyMaskeFamilySetting();

            var textElementFamilyTypeModels = _elementTypeRepository.GetTextElementFamilies();
            // Text element families not already present, compared by Equals, are appended
            // unselected. This keeps the list complete even when it came from the stored template.
            foreach (var family in textElementFamilyTypeModels)
            {
                var existFamily = template.MaskedFamilies.FirstOrDefault(f => f.Equals(family));
                if (existFamily != null) continue;
                existFamily = new FamilyTypeSelectModel(family, false);
                template.MaskedFamilies.Add(existFamily);
            }

            foreach (var tagPosition in template.TagSettings ?? new List<TagPositionV0>())
            {
                // An empty direction filter becomes RiserDropper plus Normal and skips the
                // remapping below.
                if (tagPosition.DirectionFilter == ElementDirectionV0.None)
                {
                    tagPosition.DirectionFilter = ElementDirectionV0.RiserDropper | ElementDirectionV0.Normal;
                    continue;
                }

                // Only filters carrying the old Riser flag are rewritten: Riser is removed and
                // Normal is added. RiserDropper is added as well unless the category is a
                // non-fabrication curve element. For example, Riser alone gives
                // Normal|RiserDropper on a fabrication category and just Normal on a
                // non-fabrication curve category.
                if (!tagPosition.DirectionFilter.HasFlag(ElementDirectionV0.Riser))
                    continue;

                tagPosition.DirectionFilter &= ~ElementDirectionV0.Riser;
                tagPosition.DirectionFilter |= ElementDirectionV0.Normal;
                var elementCategory = (BuiltInCategory)tagPosition.ElementCategoryId;
                var elementInfo = ElementTypeRepository.MechanicalElementsLookup[elementCategory];
                if (!elementInfo.IsCurveElement || elementInfo.Fabrication)
                    tagPosition.DirectionFilter |= ElementDirectionV0.RiserDropper;
            }

            // Mapping MaskFamilies from legacy to new format (hash fam+type)
            if (template.LegacyMaskFamilies != null)
            {
                // Legacy entries are matched to current entries by equal GetHashCode values.
                // Matches are marked selected, and the legacy list is then cleared.
                var maskHashset = new HashSet<int>(template.LegacyMaskFamilies.Select(t => t.GetHashCode()));
                foreach (var maskedFamily in template.MaskedFamilies)
                {
                    if (maskHashset.Contains(maskedFamily.GetHashCode()))
                        maskedFamily.Selected = true;
                }

                template.LegacyMaskFamilies = null;
            }

            if (template.TagLeaderMode == TagLeaderMode.Always)
            {
                // A global Always setting is pushed down to every tag setting, and the global
                // value is reset to Auto, so the per-tag values now carry that behaviour.
                template.TagSettings.ForEach(t => t.TagLeaderMode = TagLeaderMode.Always);
                template.TagLeaderMode = TagLeaderMode.Auto;
            }

            // The round trip maps properties by name onto the V1 model. The error handler marks
            // every deserialization error as handled, so members that don't fit the new shape are
            // skipped instead of aborting the whole migration.
            var templateJson = JsonConvert.SerializeObject(template);
            var deserializerSettings = new JsonSerializerSettings
            {
                Error = (sender, args) =>
                {
                    args.ErrorContext.Handled = true;
                }
            };
            var newTemplate = JsonConvert.DeserializeObject<NewVersion>(templateJson, deserializerSettings);

            // Migrate DimensionSetting
            newTemplate.DimensionSettings = new List<DimensionSettingModel>();

            // The round-tripped list was replaced above, so the dimension settings are rebuilt
            // from the V0 objects, each copied through JSON with the same lenient handling.
            foreach (var dimensionSettings in template.DimensionSettings ?? new List<DimensionSettingModelV0>())
            {
                var newDimSetting = JsonConvert.DeserializeObject<DimensionSettingModel>(
                    JsonConvert.SerializeObject(dimensionSettings),
                    deserializerSettings);

                // 1. where to dimension
                var elementCategory = newDimSetting.SourceElementCategory;
                newDimSetting.ElementTypes = new List<ElementTypeSelectModel>();
                var types = _elementTypes.Value
                    .Where(x => x.Category == elementCategory);

                // The same expansion as for tag settings applies: every type in the source
                // category is listed, selected only if its id was in the old list.
                var existingElements = new HashSet<long>(dimensionSettings.ElementTypes ?? new List<long>());

                foreach (var type in types)
                {
                    var selected = existingElements.Contains(type.Id);
                    newDimSetting.ElementTypes.Add(new ElementTypeSelectModel(type, selected));
                }

                // 2. what to dimension
                newDimSetting.DimensionStyle = new DimensionStyleModel(dimensionSettings.DimensionStyleId, string.Empty);

                // The dimension style carries over only its id; its name is left empty.
                newTemplate.DimensionSettings.Add(newDimSetting);
            }

            return newTemplate;
        }

        private List<FamilyTypeSelectModel> BuildEmptySpotElecationElementFamilySetting()
        {
            // This builds one unselected entry per family in the document.
            var result = _allFamilyTypes.Value
                .Select(f => new FamilyTypeSelectModel(f, false))
                .ToList();

            return result;
        }

        private List<FamilyTypeSelectModel> BuildEmptyMaskeFamilySetting()
        {
            // default for bool is false, so every family starts unselected.
            var result = _allFamilyTypes.Value
                .Select(f => new FamilyTypeSelectModel(f, default))
                .ToList();

            return result;
        }
    }
}
