/*
 * Upgrades a version-2 template to the current SettingTemplateModel through a JSON round trip,
 * then rebuilds tag settings for fabrication categories. Fabrication tag settings are merged so
 * that each (category, tag) pair appears once. Their family type selections are rebound to
 * fabrication part types, taken from the host document for Model templates and from linked
 * documents otherwise. Any fabrication type not yet listed is appended unselected. Non-fabrication
 * tags keep their place and content. When no tag belongs to a fabrication category, the round-trip
 * result is returned unchanged.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;
using RalviNix.SmartAnnotation.Repositories;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using LegacyVersion = RalviNix.SmartAnnotation.Models.SettingTemplate.Versions.SettingTemplateModelV2;
using NewVersion = RalviNix.SmartAnnotation.Models.SettingTemplateModel;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate.Migrations
{
    internal class MigrationV2ToV3 : ISettingTemplateMigration<LegacyVersion, NewVersion>
    {
        private readonly IElementTypeRepository _elementTypeRepository;

        public MigrationV2ToV3(IElementTypeRepository elementTypeRepos)
        {
            _elementTypeRepository = elementTypeRepos;
        }

        public NewVersion Migrate(LegacyVersion sourceTemplate)
        {
            var serializedTemplate = JsonConvert.SerializeObject(sourceTemplate);
            var template = JsonConvert.DeserializeObject<NewVersion>(serializedTemplate);

            // Category enum values are cast to long so they compare directly with
            // ElementCategoryId.
            var fabricationCategoriesId = ElementTypeRepository.MechanicalElementsList
                .Where(t => t.Fabrication)
                .Select(x => (long)x.ElementCategory);
            var fabricationSet = new HashSet<long>(fabricationCategoriesId);
            List<ElementTypeModel> allFabricationTypeModels = sourceTemplate.Type == SettingTemplateType.Model
                ? _elementTypeRepository.GetFabricationPartTypes().ToList()
                : _elementTypeRepository.GetLinkedDocumentsFabricationPartTypes().ToList();
            // A missing id yields an empty sequence from the lookup, so FirstOrDefault below gives
            // null rather than throwing.
            var fabricationTypesIdLookup = allFabricationTypeModels.ToLookup(t => t.Id);

            var newTagsByCategoryAndTag = sourceTemplate.TagSettings
                .Where(x => fabricationSet.Contains(x.ElementCategoryId))
                .GroupBy(x => (x.ElementCategoryId, x.TagId))
                .ToDictionary(
                    g => g.Key,
                    g =>
                    {
                        // Family types from every tag sharing a (category, tag) key are pooled and
                        // deduplicated by id. An entry is selected if any duplicate had it
                        // selected. For example, two tags both listing type 7, one of them
                        // selected, give a single selected entry.
                        var allFamilies = g
                            .SelectMany(x => x.FamilyTypes ?? Enumerable.Empty<ElementTypeSelectModel>())
                            .GroupBy(ft => ft.Id)
                            .Select(grp =>
                            {
                                var model = grp.First();
                                // Each entry is rebuilt from the current fabrication type model,
                                // so its data comes from the document rather than the stored
                                // template.
                                var typeModel = fabricationTypesIdLookup[model.Id].FirstOrDefault();
                                if (typeModel is null)
                                    // the model is not from fabrication because family is from other system such as sprinkler
                                    return null;

                                var isSelected = grp.Any(ft => ft.Selected);
                                var newModel = new ElementTypeSelectModel(typeModel, isSelected);

                                return newModel;
                            })
                            .Where(x => x != null)
                            .ToList();
                        
                        return allFamilies;
                    });

            if (newTagsByCategoryAndTag.Any())
            {
                // Types are grouped by category so the missing ones can be appended per tag below.
                var allFabricationTypesLookup = allFabricationTypeModels.ToLookup(t => t.Category);
                var addedTags = new HashSet<(long categoryId, long tagId)>();
                // Count: reserve capacity for efficiency
                var updatedTags = new List<TagSettingModel>(sourceTemplate.TagSettings.Count);

                // The new list holds the source template's own tag objects, edited in place,
                // rather than the round-tripped copies.
                foreach (var tag in sourceTemplate.TagSettings)
                {
                    var catId = tag.ElementCategoryId;

                    if (!fabricationSet.Contains(catId))
                    {
                        updatedTags.Add(tag);
                        continue;
                    }

                    // Second and later tags with the same (category, tag) pair are dropped, and
                    // the first one's other settings are kept.
                    if (!addedTags.Add((catId, tag.TagId)))
                        continue;

                    var newTag = tag;
                    newTag.ElementCategory = ((BuiltInCategory)tag.ElementCategoryId).ToString();
                    var familyTypes = newTagsByCategoryAndTag.TryGetValue((catId, tag.TagId), out var list) 
                        ? list 
                        : new List<ElementTypeSelectModel>();

                    // Add missing fabrication types that weren't in the existing fams list
                    var existingFamIds = new HashSet<long>(familyTypes.Select(x => x.Id));
                    // Existing entries stay first and unlisted types follow, unselected. For
                    // example, if the category has types 1, 2 and 3 and the merged list holds 2,
                    // the result is 2, 1, 3.
                    var allTypesForCategory = allFabricationTypesLookup[(BuiltInCategory)tag.ElementCategoryId];

                    foreach (var typeModel in allTypesForCategory)
                    {
                        if (existingFamIds.Add(typeModel.Id))
                        {
                            familyTypes.Add(new ElementTypeSelectModel(typeModel, false));
                        }
                    }

                    newTag.FamilyTypes = familyTypes;
                    updatedTags.Add(newTag);
                }
                template.TagSettings = updatedTags ;
            }
            
            return template;
        }
    }
}
