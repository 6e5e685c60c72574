/*
 * Builds one default tag setting per tag type found in a view, grouped by MEP category. The view's
 * tags are grouped by the element they tag. Each tagged element is matched to a non-link MEP
 * category, and the tag's type id is recorded under that category. The element's own type is also
 * recorded under that tag type. A second pass turns each recorded category and tag type pair into
 * a TagSettingModel. Its family type list marks which element types carried that tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.SettingTemplate;
using RalviNix.SmartAnnotation.Repositories;

namespace RalviNix.SmartAnnotation.Managers
{
    internal class SettingTemplateGenerator
    {
        private readonly Document          _document;
        private readonly IElementTypeRepository _elementTypeRepository;

        public SettingTemplateGenerator(Document document)
        {
            _document              = document;
            // Category and element type data come from this cached repository, which wraps the
            // same document.
            _elementTypeRepository = new ElementTypeRepositoryCache(_document);
        }

        public List<TagSettingModel> GenerateSettingsFromView(View view)
        {
            // A dependent view reports a primary view id above zero, so its tags are read from the
            // primary view instead.
            var activeViewId    = view.GetPrimaryViewId().GetIDValue() > 0 ? view.GetPrimaryViewId() : view.Id;
            var categories      = ElementTypeRepository.GetTagsCategories();
            var categoryFilter  = new ElementMulticategoryFilter(categories);
            // Only tag categories are collected, and the OwnerViewId check keeps just the tags
            // owned by the chosen view.
            var activeViewTags  = new FilteredElementCollector(_document, activeViewId)
                .WherePasses(categoryFilter)
                .WhereElementIsNotElementType()
                .Where(t => t.OwnerViewId == activeViewId)
                .Select(t => t.ProxyTag());
            // Several tags on one element share a key, and LinkElementIdComparer decides when two
            // tagged ids count as equal.
            var activeViewTagsLookup   = activeViewTags.ToLookup(tag => tag.TaggedElementId, new LinkElementIdComparer());
            var mepCategories          = _elementTypeRepository.GetMepCategories().Where(t => !t.Link);
            // ToDictionary throws if two categories share a name. Each category starts with an
            // empty set, so a category no tag reaches produces no templates.
            var mepTypeCategoryIndex   = mepCategories.ToDictionary(c => c.CategoryName, c => new HashSet<long>());
            var mepTypes               = _elementTypeRepository.GetMepTypes();
            var mepTypesLookup         = mepTypes.ToLookup(t => t.Id);
            var familyTags2ElementType = new Dictionary<long, HashSet<IElementType>>();
            foreach (var activeViewTag in activeViewTagsLookup)
            {
                var element = _document.GetLinkElement(activeViewTag?.Key);
                if (element == null)
                {
                    continue;
                }
                var elementCategory = (BuiltInCategory)element.Category.Id.GetIDValue();
                var categoryCandidates = mepCategories.Where(f => f.Category == elementCategory);
                // A category with no ElementTypes accepts any type; otherwise the element's type
                // id must be listed. The first such candidate wins.
                var category = categoryCandidates.FirstOrDefault(f => !f.ElementTypes.Any() || f.ElementTypes.Any(t => t.Id == element.GetTypeId().GetIDValue()));
                var categoryName = category?.CategoryName ?? string.Empty;
                // No matching category gives an empty name, which is not a key, so the element is
                // skipped.
                if (!mepTypeCategoryIndex.ContainsKey(categoryName))
                {
                    continue;
                }
                // A missing tag type becomes 0 and is dropped by the next filter. Example: tags of
                // types 501, 501 and 502 give {501, 502}.
                var tagTypeIds = activeViewTag.Select(t => t.GetTypeId()?.GetIDValue() ?? 0L).Distinct().ToList();
                var validTypeIds = tagTypeIds.Where(id => id > 0).ToList();
                foreach (var validTypeId in validTypeIds)
                {
                    mepTypeCategoryIndex[categoryName].Add(validTypeId);
                    if (!familyTags2ElementType.ContainsKey(validTypeId))
                    {
                        familyTags2ElementType.Add(validTypeId, new HashSet<IElementType>());
                    }
                    // A missing element type maps to -1, which finds nothing in the lookup, so the
                    // tag type is indexed but no element type is marked.
                    var typeId  = element.GetTypeId()?.GetIDValue() ?? -1L;
                    var etype   = mepTypesLookup[typeId].FirstOrDefault();
                    if (etype != null)
                    {
                        familyTags2ElementType[validTypeId].Add(etype);
                    }
                }
            }
            var mepTypesByCategory = mepTypes.ToLookup(t => t.Category);
            var templates          = new List<TagSettingModel>();
            foreach (var tagsCategory in mepTypeCategoryIndex)
            {
                var categoryName    = tagsCategory.Key;
                var selectedType    = mepCategories.FirstOrDefault(t => t.CategoryName == categoryName);
                // Categories absent from MechanicalElementsLookup yield no settings even if tags
                // were found.
                var elementDetected = selectedType != null && ElementTypeRepository.MechanicalElementsLookup.ContainsKey(selectedType.Category);
                if (!elementDetected)
                {
                    continue;
                }
                var elementInfoModel = ElementTypeRepository.MechanicalElementsLookup[selectedType.Category];
                foreach (var tagTypeId in tagsCategory.Value)
                {
                    var setting = TagSettingModel.Default(elementInfoModel);
                    setting.TagId             = tagTypeId;
                    setting.ElementCategoryId = (int)selectedType.Category;
                    setting.ElementCategory   = selectedType.CategoryName;
                    // Each id added to the category index also got a key here in the first loop.
                    if (familyTags2ElementType.ContainsKey(tagTypeId))
                    {
                        var idsFamilyTypes = familyTags2ElementType[tagTypeId].Select(t => t.Id).ToHashSet();
                        setting.FamilyTypes = new List<ElementTypeSelectModel>();
                        // Every MEP type of the category is listed, and only types seen under this
                        // tag are marked selected.
                        foreach (var etype in mepTypesByCategory[elementInfoModel.ElementCategory])
                        {
                            var selectType = idsFamilyTypes.Contains(etype.Id);
                            setting.FamilyTypes.Add(new ElementTypeSelectModel(etype, selectType));
                        }
                    }
                    templates.Add(setting);
                }
            }
            return templates;
        }
    }
}
