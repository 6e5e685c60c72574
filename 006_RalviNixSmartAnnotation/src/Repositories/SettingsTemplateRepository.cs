/*
 * Builds, reads, maps and stores tag and dimension setting templates for one Revit document.
 * Stored template files come from the settings storage and are parsed. Each one is flagged for tag
 * types that cannot be resolved and for document element types that the template does not list,
 * then mapped into view models. The view models combine the template with document data such as
 * family types, system types, filters, fabrication services and linear dimension styles, all read
 * through Lazy fields so each source is queried at most once per instance. Imported files from
 * another document have their ids rematched by name before being stored and made the project
 * default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Exceptions;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using RalviNix.SmartAnnotation.Models.SettingTemplate;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.RevitJsonModels;
using RalviNix.SmartAnnotation.Services;
using SettingErrors = RalviNix.SmartAnnotation.Exceptions.SettingErrors;
using RalviNix.SmartAnnotation.ViewModels;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TagSettingModel = RalviNix.SmartAnnotation.Models.TagSettingModel;
using ElementCategoryModel = RalviNix.SmartAnnotation.Models.ElementCategoryModel;
using ElementTypeModel = RalviNix.SmartAnnotation.Models.ElementTypeModel;
using TagPropertiesViewModel = RalviNix.SmartAnnotation.ViewModels.TagPropertiesViewModel;

namespace RalviNix.SmartAnnotation.Repositories
{
    /// <summary>
    /// Every public read rebuilds models from storage and the document. Only the Lazy document data
    /// is kept between calls.
    /// </summary>
    public class SettingsTemplateRepository : ISettingsTemplateRepository
    {
        public const string DefaultSettingName = "<untitled template>";

        /// <summary>
        /// The document that all document queries and all default collaborators created in the
        /// constructor work against.
        /// </summary>
        private readonly Document _document;

        private readonly ITagTypeRepository _tagTypeRepository;
        private readonly ISettingsStorage _settingsStorage;
        private readonly IElementTypeRepository _elementTypeRepository;
        /// <summary>
        /// Always created in the constructor rather than injected, and it shares the element type
        /// repository used by the other lookups.
        /// </summary>
        private readonly ISettingTemplateParser _settingTemplateParser;
        private readonly IMessageBoxService _messageBoxService;

        /// <summary>
        /// Each Lazy runs its factory on the first .Value and reuses that result afterwards.
        /// Changes made to the document after first access are not seen by this instance.
        /// </summary>
        private readonly Lazy<IList<FamilyTypeModel>> _allFamilyTypes;
        private readonly Lazy<IList<FamilyTypeModel>> _mepFamilyTypes;
        private readonly Lazy<IList<IElementType>> _allElementTypes;
        private readonly Lazy<ILookup<string, ElementCategoryModel>> _mepCategories;
        private readonly Lazy<List<FamilyTypeModel>> _defaultFamiliesToAvoid;
        private readonly Lazy<IList<DimensionStyleModel>> _dimensionStyles;
        /// <summary>
        /// Maps each category to the ids of its MEP element types in the host document.
        /// ParseNotEmptySettingTemplate compares template ids against it to set MissingElmentType.
        /// </summary>
        private readonly Lazy<Dictionary<BuiltInCategory, HashSet<long>>> _elementTypesLookup;
        /// <summary>
        /// Same shape as _elementTypesLookup but built from linked element types; used only for
        /// templates of type Link.
        /// </summary>
        private readonly Lazy<Dictionary<BuiltInCategory, HashSet<long>>> _linkedElementTypesLookup;
        private readonly Lazy<ILookup<BuiltInCategory, List<ElementTypeModel>>> _systemTypesLookup;
        private readonly Lazy<ILookup<BuiltInCategory, List<ViewModels.ElementFilterModel>>> _elementFiltersLookup;
        private readonly Lazy<IList<FabricationServiceViewModel>> _fabricationServices;
        private readonly Lazy<List<ParameterFilterElement>> _elementFilters;
        private readonly Lazy<ILookup<string, TagTypeModel>> _tagTypesByName;
        /// <summary>
        /// Read once from storage. It is stamped on new, stored and exported templates and compared
        /// against imported files to decide whether ids must be remapped.
        /// </summary>
        private readonly string _documentId;

        /// <summary>
        /// Every collaborator left null is replaced by a document-backed default. No Lazy factory
        /// runs here, but the storage GUID is read immediately.
        /// </summary>
        public SettingsTemplateRepository(Document document, ISettingsStorage settingsStorage = null, ITagTypeRepository tagTypeRepository = null, IElementTypeRepository elementTypeRepository = null, IMessageBoxService messageBoxService = null)
        {
            _document = document;
            _settingsStorage = settingsStorage ?? new SettingsStorage(_document);
            _tagTypeRepository = tagTypeRepository ?? new TagTypeRepository(_document);
            _elementTypeRepository = elementTypeRepository ?? new ElementTypeRepositoryCache(_document);
            _messageBoxService = messageBoxService ?? new MessageBoxService();

            // Passing the method group delays the repository call until the first .Value.
            _allFamilyTypes = new Lazy<IList<FamilyTypeModel>>(_elementTypeRepository.GetAllFamilies);
            _mepFamilyTypes = new Lazy<IList<FamilyTypeModel>>(_elementTypeRepository.GetMepFamilies);
            // Categories sharing a name stay grouped under one key. MapTagSettings and
            // MapDimensionSettings then pick host or linked entries by their Link flag.
            _mepCategories = new Lazy<ILookup<string, ElementCategoryModel>>(() => _elementTypeRepository.GetMepCategories().ToLookup(t => t.CategoryName));
            _allElementTypes = new Lazy<IList<IElementType>>(_elementTypeRepository.GetMepTypes);
            _defaultFamiliesToAvoid = new Lazy<List<FamilyTypeModel>>(DefaultFamiliesToAvoid);
            _dimensionStyles = new Lazy<IList<DimensionStyleModel>>(GetDimensionStyles);
            _settingTemplateParser = new SettingTemplateParser(_document, _elementTypeRepository);

            // Groups types by category and keeps only their ids in a HashSet. A category with no
            // types gets no key, so TryGetValue fails for it and no missing-type flag is computed.
            _elementTypesLookup = new Lazy<Dictionary<BuiltInCategory, HashSet<long>>>(() =>
            {
                var mepElementTypes = _elementTypeRepository.GetMepElementTypes();
                return mepElementTypes.ToLookup(e => e.Category).ToDictionary(e => e.Key,
                    e => e.Select(t => t.Id).ToHashSet());
            });

            _linkedElementTypesLookup = new Lazy<Dictionary<BuiltInCategory, HashSet<long>>>(() =>
            {
                var mepElementTypes = _elementTypeRepository.GetLinkedMepElementTypes();
                return mepElementTypes.ToLookup(e => e.Category).ToDictionary(e => e.Key,
                    e => e.Select(t => t.Id).ToHashSet());
            });
            _systemTypesLookup = new Lazy<ILookup<BuiltInCategory, List<ElementTypeModel>>>(() => new MepSystemService(_document).GetSystemTypesLookup());
            _elementFiltersLookup = new Lazy<ILookup<BuiltInCategory, List<ViewModels.ElementFilterModel>>>(() => new Services.ElementFilterService(_document).GetFilterModelsLookup());
            _fabricationServices = new Lazy<IList<FabricationServiceViewModel>>(() => new FabricationServiceFilterService(_document).GetFabricationServices());
            _elementFilters = new Lazy<List<ParameterFilterElement>>(() => new Services.ElementFilterService(_document).GetFilters());
            // Tag names can repeat across categories, so ResolveTagType filters each name group
            // further by category.
            _tagTypesByName = new(() => _tagTypeRepository.DocumentTagTypes.ToLookup(t => t.Name));
            _documentId = _settingsStorage.GetGUID();
        }

        /// <summary>
        /// Parses every stored template in storage order and marks as default the one whose name
        /// equals the project's default template name. It can also append an unsaved built-in
        /// template.
        /// </summary>
        private List<SettingTemplateModel> GetSettingTemplates(bool addDefaultSetting)
        {
            var list = new List<SettingTemplateModel>();

            var projectSettings = _settingsStorage.GetProjectSettings();

            foreach (var settingTemplateFile in _settingsStorage.GetSettingTemplates())
            {
                var settingTemplate = ParseSettingTemplate(settingTemplateFile);
                // A template counts as default only by exact name match with the stored project
                // setting.
                settingTemplate.IsDefault = projectSettings?.DefaultSettingTemplate == settingTemplate.Name;
                list.Add(settingTemplate);
            }

            // The built-in template is appended after all stored ones and is never written to
            // storage here.
            if (addDefaultSetting)
            {
                var defaultSetting = CreateNewSettingTemplateModel(General.DefaultTemplateName,
                    SettingTemplateType.Model, new List<TagSettingModel>());
                list.Add(defaultSetting);
            }

            // set default first setting
            if (list.All(t => !t.IsDefault) && list.Any())
            {
                // This runs when no stored name matched. Stored templates come first, so the
                // appended built-in template becomes default only when storage holds none. An
                // empty list stays empty.
                list[0].IsDefault = true;
            }

            return list;
        }
        /// <summary>
        /// Empty files map to SettingTemplateModel.DefaultModel without parsing; all others go
        /// through the full parse and validation flags.
        /// </summary>
        private SettingTemplateModel ParseSettingTemplate(SettingTemplateFile settingTemplateFile)
        {
            return settingTemplateFile.IsEmpty ? SettingTemplateModel.DefaultModel : ParseNotEmptySettingTemplate(settingTemplateFile);
        }

        /// <summary>
        /// Parses the JSON, then replaces the template name with the file name, so the storage file
        /// name wins over any name inside the content. Each tag and dimension setting is then
        /// annotated against the current document.
        /// </summary>
        private SettingTemplateModel ParseNotEmptySettingTemplate(SettingTemplateFile settingTemplateFile)
        {
            SettingTemplateModel settingTemplateModel;

            settingTemplateModel = _settingTemplateParser.Parse(settingTemplateFile.Content);
            settingTemplateModel.Name = settingTemplateFile.Name;
            // Link templates are checked against linked element types, host templates against host
            // element types.
            var isTemplateForLink = settingTemplateModel.Type == SettingTemplateType.Link;

            foreach (var tagSetting in settingTemplateModel.TagSettings ?? new List<TagSettingModel>())
            {
                // Replacing null with an empty list lets the count check below run, and later
                // consumers always see a list.
                if (tagSetting.FamilyTypes == null)
                {
                    tagSetting.FamilyTypes = new List<Models.SettingTemplate.ElementTypeSelectModel>();
                }

                // A stored tag id that no longer exists falls back to matching by title and
                // category. That fallback also rewrites TagId, to -1 when nothing matches.
                var tagTitle = _tagTypeRepository.TagTypesLookup[tagSetting.TagId].FirstOrDefault()
                   ?? ResolveTagType(tagSetting);

                // False only when neither the stored id nor the name and category match found a
                // tag type.
                tagSetting.IsValidSetting = tagTitle != null;

                //add missing element type

                var elementCategory = (BuiltInCategory)tagSetting.ElementCategoryId;
                var categoryLookup = isTemplateForLink ? _linkedElementTypesLookup : _elementTypesLookup;
                // When the category has no entry, MissingElmentType keeps whatever value the
                // parser produced.
                if (categoryLookup.Value.TryGetValue(elementCategory, out var categoryElementTypesId))
                {
                    // If either side is empty, no comparison is made, so a template with no listed
                    // types is never flagged.
                    if (categoryElementTypesId.Count == 0 || tagSetting.FamilyTypes.Count == 0)
                    {
                        continue;
                    }

                    var tagSettingElementTypes = tagSetting.FamilyTypes.Select(t => t.Id).ToHashSet();

                    // Flags when the document has any type id the template lacks. Document
                    // {10,11,12} with template {10,12} gives true because of 11. Template
                    // {10,11,12,99} gives false, since extra template ids are ignored.
                    tagSetting.MissingElmentType = categoryElementTypesId.Any(id => !tagSettingElementTypes.Contains(id));
                }
            }

            // Same check as for tags, but always against the host lookup whatever the template
            // type.
            foreach (var dimensionSettingModel in settingTemplateModel.DimensionSettings ?? new List<DimensionSettingModel>())
            {
                var elementCategory = dimensionSettingModel.SourceElementCategory;

                if (_elementTypesLookup.Value.TryGetValue(elementCategory, out var categoryElementTypesId))
                {
                    if (categoryElementTypesId.Count == 0 || dimensionSettingModel.ElementTypes.Count == 0)
                    {
                        continue;
                    }

                    var dimensionSettingElementTypes = dimensionSettingModel.ElementTypes.Select(t => t.Id).ToHashSet();

                    dimensionSettingModel.MissingElmentType = categoryElementTypesId.Any(id => !dimensionSettingElementTypes.Contains(id));

                }
            }

            return settingTemplateModel;
        }

        /// <summary>
        /// Reads the stored default template name and loads it through GetSettingTemplate, so the
        /// built-in name yields a fresh unsaved template.
        /// </summary>
        public SettingTemplateModel GetDefaultSettingTemplate()
        {
            var settingName = _settingsStorage.GetDefaultTemplateName();

            return GetSettingTemplate(settingName);
        }

        public List<SettingTemplateModel> GetSettingTemplates()
        {
            return GetSettingTemplates(false);
        }

        public List<SettingTemplateModel> GetSettingTemplatesIncludeDefaultTemplate()
        {
            return GetSettingTemplates(true);
        }

        /// <summary>
        /// The first mapping forces the Lazy document lookups. Later mappings reuse them.
        /// </summary>
        public List<SettingTemplateViewModel> GetSettingTemplateViewModels()
        {
            return GetSettingTemplates().Select(MapToViewModel).ToList();
        }

        public List<SettingTemplateViewModel> GetSettingTemplateViewModelsIncludeDefaultTemplate()
        {
            return GetSettingTemplatesIncludeDefaultTemplate().Select(MapToViewModel).ToList();
        }
        public SettingTemplateViewModel CreateNewSettingTemplateViewModel(string name, SettingTemplateType type, List<TagSettingModel> settingsList)
        {
            var newTemplate = CreateNewSettingTemplateModel(name, type, settingsList);
            return MapToViewModel(newTemplate);
        }

        /// <summary>
        /// A request for the built-in name never reaches storage; it always returns a newly built
        /// template with default values.
        /// </summary>
        public SettingTemplateModel GetSettingTemplate(string templateName)
        {
            if (templateName.Equals(General.DefaultTemplateName))
            {
                return CreateNewSettingTemplateModel(General.DefaultTemplateName, SettingTemplateType.Model, new List<TagSettingModel>());
            }

            var settingTemplateFile = _settingsStorage.LoadSettingTemplate(templateName);
            return ParseSettingTemplate(settingTemplateFile);
        }
        /// <summary>
        /// Parses an arbitrary file path directly. Unlike stored templates, it gets no name from
        /// the file and no validity or missing-type flags, and read errors propagate to the caller.
        /// </summary>
        public SettingTemplateModel LoadSettingTemplate(string settingTemplateFilePath)
        {
            var content = File.ReadAllText(settingTemplateFilePath);

            return _settingTemplateParser.Parse(content);
        }
        /// <summary>
        /// Lists every family type in the document. Selection comes from the template, and the
        /// default flag comes from the computed default avoid list.
        /// </summary>
        private MaskFamiliesViewModel CreateMaskFamiliesViewModel(IList<FamilyTypeSelectModel> selectFamilyTypes, bool includeLink)
        {
            return new MaskFamiliesViewModel()
            {
                IncludeLinkElements = includeLink,
                Families = CreateFamilyTypeSelectModel(selectFamilyTypes, _allFamilyTypes.Value, _defaultFamiliesToAvoid.Value)
            };
        }

        /// <summary>
        /// Template entries are matched to document families by GetHashCode, so matching works only
        /// when FamilyTypeSelectModel and FamilyTypeModel give equal hash codes for the same
        /// family.
        /// </summary>
        private BindingList<FamilyTypeSelectViewModel> CreateFamilyTypeSelectModel(IList<FamilyTypeSelectModel> selectFamilyTypes, IEnumerable<FamilyTypeModel> allFamilies, IEnumerable<FamilyTypeModel> defaultValues = null)
        {
            // A null selection list is treated as empty, which marks every non-linked family as
            // Missing.
            selectFamilyTypes = selectFamilyTypes ?? new List<FamilyTypeSelectModel>();

            var selectedTypesLookup = selectFamilyTypes.ToLookup(f => f.GetHashCode());

            IEnumerable<FamilyTypeSelectViewModel> view = allFamilies.Select(t =>
            {
                // Selected stays null for families that have no entry in the template.
                var viewModel = new FamilyTypeSelectViewModel(t.Name, t.Category, t.CategoryTitle)
                {
                    Selected = selectedTypesLookup[t.GetHashCode()].FirstOrDefault()?.Selected
                };

                // True when the family appears in the default avoid list. With no defaults
                // supplied, every entry is false.
                viewModel.DefaultValue = defaultValues?.Contains(t) == true;
                // Linked families are never reported as missing; others are missing when the
                // template has no entry with their hash code.
                viewModel.Missing = !t.Linked && !selectedTypesLookup.Contains(t.GetHashCode());

                return viewModel;
            });

            // Materializing here runs the Select lambda once per family; the BindingList then
            // holds fixed view model instances.
            return new BindingList<FamilyTypeSelectViewModel>(view.ToList());
        }

        /// <summary>
        /// The new template starts with automatic leader and alignment modes and grouping
        /// activated. Its avoid list covers every document family, with the computed defaults
        /// selected. AvoidLinkElements is true only for Link templates.
        /// </summary>
        public SettingTemplateModel CreateNewSettingTemplateModel(string name, SettingTemplateType type, List<TagSettingModel> settings)
        {
            SettingTemplateModel newSettingTemplateModel = new SettingTemplateModel
            {
                Name = name,
                DocumentId = _documentId,
                TagSettings = settings,
                InfeasibleLeaderTypes = DefaultInfeasibleLeaderTypes().ToList(),
                ElementCategorySettings = new Dictionary<string, CategorySettingModel>(),
                FamiliesToAvoid = BuildDefaultFamiliesToAvoidSetting(),
                TagLeaderTypeMode = TagLeaderTypeMode.Auto,
                TagAlignmentMode = TagAlignmentMode.Auto,
                TagGroupingMode = TagGroupingMode.Activated,
                Type = type,
                DimensionSettings = new List<DimensionSettingModel>(),
                AvoidLinkElements = type == SettingTemplateType.Link
            };
            return newSettingTemplateModel;
        }
        /// <summary>
        /// Returns one entry per document family type, selected when that family is in the default
        /// avoid list. The HashSet lookup depends on FamilyTypeModel equality and hashing.
        /// </summary>
        private List<Models.SettingTemplate.FamilyTypeSelectModel> BuildDefaultFamiliesToAvoidSetting()
        {
            var defaultFamiliesToAvoidHashSet = new HashSet<FamilyTypeModel>(_defaultFamiliesToAvoid.Value);

            IEnumerable<Models.SettingTemplate.FamilyTypeSelectModel> selectFamilyTypes = _allFamilyTypes.Value.Select(f => new Models.SettingTemplate.FamilyTypeSelectModel(f, defaultFamiliesToAvoidHashSet.Contains(f)));

            return selectFamilyTypes.ToList();
        }

        /// <summary>
        /// Collects only linear dimension types, converts their ids with GetIDValue and sorts them
        /// by title, so lists built from it are alphabetical.
        /// </summary>
        public IList<DimensionStyleModel> GetDimensionStyles()
        {
            var dimensionLinearTypes = new FilteredElementCollector(_document)
                .OfClass(typeof(DimensionType))
                .WhereElementIsElementType()
                .Cast<DimensionType>()
                .Where(t => t.StyleType == DimensionStyleType.Linear);

            var dimensionLinearSettings = dimensionLinearTypes.Select(t => new DimensionStyleModel(t.Id.GetIDValue(), t.Name));
            var settingsOrdered = dimensionLinearSettings.OrderBy(t => t.Title);

            return settingsOrdered.ToList();
        }

        /// <summary>
        /// Get MEP category list
        /// </summary>
        /// <returns></returns>
        public IList<ElementCategoryModel> GetMepCategories()
        {
            // Calls the repository every time instead of going through the _mepCategories Lazy.
            return _elementTypeRepository.GetMepCategories();
        }

        /// <summary>
        /// Get default family list without checking  sources and family name
        /// </summary>
        private List<FamilyTypeModel> DefaultFamiliesToAvoid()
        {
            //! DO NOT TRY TO ORDER THIS CODE!


            IEnumerable<ElementInfoModel> elements = ElementTypeRepository.MechanicalElementsList;

            // Architectural views keep every mechanical element category. Structural views drop
            // architectural-class categories except walls, and any other discipline drops all of
            // them. ActiveView is read here, so the result depends on the view active when the
            // Lazy first runs.
            if (_document.ActiveView.GetDiscipline() == ViewDiscipline.Architectural)
            {
            }
            else if (_document.ActiveView.GetDiscipline() == ViewDiscipline.Structural)
            {
                //hide architecture generic systems & other categories by default
                elements = elements.Where(c => c.Class != ElementCategoryClass.Architectural || c.ElementCategory.Equals(BuiltInCategory.OST_Walls));
            }
            else
            {
                //hide architecture generic systems & other categories by default
                elements = elements.Where(c => !(c.Class == ElementCategoryClass.Architectural));
            }

            // Union removes duplicate categories, so an insulation or lining category already
            // present from the element list appears once.
            List<BuiltInCategory> categoriesToAvoid = elements
                 .Select(c => c.ElementCategory)
                 .Union(ElementTypeRepository.ElementInsulationAndLiningCategories)
                 .Union(ElementTypeRepository.FabricationInsulationAndLiningCategories).ToList();

            // Dimension families are avoided by default whatever the view discipline.
            categoriesToAvoid.Add(BuiltInCategory.OST_Dimensions);

            var allFamilyTypes = _allFamilyTypes.Value;

            // A family is avoided by default if its category is in the list, if it is a generic
            // annotation, or if its model is a text element type or a subclass of one.
            var familiesToAvoid = allFamilyTypes
                .Where(f => categoriesToAvoid.Contains(f.Category) || f.Category == BuiltInCategory.OST_GenericAnnotation ||
                              typeof(TextElementFamilyTypeModel).IsAssignableFrom(f.GetType()));

            // Families matched here are removed from the avoid list even when their category
            // matched above. That covers the named hosted generic model plus floors, mass,
            // ceilings, roofs, rooms and railing systems.
            var exceptions = allFamilyTypes
                .Where(f => (f.Name == General.ExceptionGenericModelHosted || f.Category == BuiltInCategory.OST_Floors || f.Category == BuiltInCategory.OST_Mass
                              || f.Category == BuiltInCategory.OST_Ceilings || f.Category == BuiltInCategory.OST_Roofs
                              || f.Category == BuiltInCategory.OST_Rooms) || f.Category == BuiltInCategory.OST_RailingSystem);

            var finalList = familiesToAvoid.Except(exceptions);

            return finalList.ToList();
        }

        /// <summary>
        /// Yields the name of every LeaderTypes value outside the default set. If the defaults hold
        /// two of five values, the other three names come out in enum order.
        /// </summary>
        private IEnumerable<string> DefaultInfeasibleLeaderTypes()
        {
            var defaultLeaderTypes = SettingTemplateModel.DefaultLeaderTypes();
            foreach (LeaderTypes value in Enum.GetValues(typeof(LeaderTypes)))
            {
                if (defaultLeaderTypes.Contains(value))
                {
                    continue;
                }

                yield return value.ToString();
            }
        }

        /// <summary>
        /// Resolve a valid tag type comparing tag name and category
        /// </summary>
        /// <param name="tagSetting"></param>
        /// <returns></returns>
        private TagTypeModel ResolveTagType(TagSettingModel tagSetting)
        {
            // elementInfo stays null for categories not in the mechanical lookup; then only
            // multi-category or spot tag types can match.
            ElementTypeRepository.MechanicalElementsLookup.TryGetValue((BuiltInCategory)tagSetting.ElementCategoryId, out var elementInfo);

            //Find Validated type of tag of the same category

            var tagType = _tagTypesByName.Value[tagSetting.TagTitle]
                                .FirstOrDefault(t => t.Category == BuiltInCategory.OST_MultiCategoryTags || t.IsSpotTagType || (elementInfo != null && t.Category == elementInfo.TagCategory));

            // This side effect is what callers depend on: TagId is overwritten with the resolved
            // id, or -1 when no same-named tag type fits the category.
            if (tagType != null)
                tagSetting.TagId = tagType.TagId;
            else
                tagSetting.TagId = -1;

            return tagType;
        }

        /// <summary>
        /// Store template name in revit storage
        /// </summary>
        /// <param name="settingTemplate"></param>
        /// <returns></returns>
        public void SetToStorage(SettingTemplateModel settingTemplate)
        {
            // Stamping this document's id means a later import of the same data is seen as coming
            // from this document and skips id remapping.
            settingTemplate.DocumentId = _documentId;

            _settingsStorage.SetInfo(settingTemplate);
        }

        public SettingTemplateViewModel GetSettingTemplateViewModel(string name)
        {
            var dto = GetSettingTemplate(name);
            var vm = MapToViewModel(dto);
            return vm;
        }

        /// <summary>
        /// Most properties fall back to defaults when a value is missing. IsChainDimension is
        /// always false, and tag and dimension settings are mapped for the template's host or link
        /// type.
        /// </summary>
        private SettingTemplateViewModel MapToViewModel(SettingTemplateModel dto)
        {
            return new SettingTemplateViewModel
            {
                TagAlignmentMode = dto?.TagAlignmentMode ?? TagAlignmentMode.Auto,
                TagGroupingMode = dto?.TagGroupingMode ?? TagGroupingMode.Activated,
                TagLeaderTypeMode = dto?.TagLeaderTypeMode ?? TagLeaderTypeMode.Auto,
                SkipElementsUnderneath = dto?.SkipElementsUnderneath ?? false,
                MinLeaderElbowLength = dto?.MinLeaderElbowLength ?? 0,
                MinLeaderShoulderLength = dto?.MinLeaderShoulderLength ?? 0,
                TagSettings = MapTagSettings(dto?.TagSettings, dto.Type).ToList(),
                DimensionSettings = MapDimensionSettings(dto?.DimensionSettings, dto.Type).ToList(),
                MaskFamilies = CreateMaskFamiliesViewModel(dto?.FamiliesToAvoid, dto?.AvoidLinkElements ?? false),
                ElementCategorySettings = dto?.ElementCategorySettings ?? new Dictionary<string, CategorySettingModel>(),
                InfeasibleLeaderTypes = dto?.InfeasibleLeaderTypes ?? new List<string>(),
                IsDefault = dto?.IsDefault ?? false,
                Name = dto?.Name ?? string.Empty,
                IsChainDimension = false,
                Type = dto?.Type ?? SettingTemplateType.Model
            };
        }

        /// <summary>
        /// This is an iterator, so the Lazy lookups below are forced on first enumeration, which
        /// the ToList in MapToViewModel does at once.
        /// </summary>
        private IEnumerable<TagPropertiesViewModel> MapTagSettings(List<TagSettingModel> tagSettings, SettingTemplateType templateType)
        {
            var mepCategoryLookup = _mepCategories.Value;
            var systemTypesLookup = _systemTypesLookup.Value;
            var elementFiltersLookup = _elementFiltersLookup.Value;
            var fabricationServices = _fabricationServices.Value;


            foreach (var tag in tagSettings ?? new List<TagSettingModel>())
            {
                var tagType = _tagTypeRepository.TagTypesLookup[tag.TagId].FirstOrDefault()
                  ?? ResolveTagType(tag);

                // Multi-category tags are never shown in the per-category list.
                if (tagType != null && tagType.Category == BuiltInCategory.OST_MultiCategoryTags)
                {
                    continue;
                }
                var elementCategory = (BuiltInCategory)tag.ElementCategoryId;

                //List of target elements that this tag type can tag
                var mepCategoryModel = mepCategoryLookup[tag.ElementCategory].FirstOrDefault(c => c.Link == (templateType == SettingTemplateType.Link));

                // A category with no system types or filters gets an empty list, so the view model
                // never receives null.
                var systemTypes = systemTypesLookup[elementCategory].FirstOrDefault() ?? new();
                var elementFilters = elementFiltersLookup[elementCategory].FirstOrDefault() ?? new();

                // elementInfoModel is null for categories outside the mechanical lookup and is
                // passed on as such.
                ElementTypeRepository.MechanicalElementsLookup.TryGetValue(elementCategory, out var elementInfoModel);

                // Tags whose category has no MEP category of the matching host or link kind are
                // dropped from the result.
                if (mepCategoryModel != null)
                {
                    TagTypeModel type = tagType;

                    // When the tag type resolved neither by id nor by name, a placeholder
                    // TagTypeModel is built from the stored title so the setting still appears.
                    bool OldSpotVersion()
                    {
                        return tagType == null;
                    }


                    if (OldSpotVersion())
                    {
                        type = new TagTypeModel(tag.TagTitle);
                    }

                    yield return new TagPropertiesViewModel(
                        type,
                        tag,
                        elementInfoModel,
                        mepCategoryModel,
                        systemTypes,
                        elementFilters,
                        fabricationServices
                    );
                }

            }
        }

        /// <summary>
        /// Produces one view model for every mechanical element that allows dimensions, even when
        /// the template has no setting for it. Template settings whose source category is not in
        /// that list are not shown.
        /// </summary>
        private IEnumerable<DimensionSettingViewModel> MapDimensionSettings(List<DimensionSettingModel> dimensionSettings, SettingTemplateType templateType)
        {
            foreach (var element in ElementTypeRepository.MechanicalElementsList.Where(e => e.AllowDimension))
            {
                var sourceReference = MapToDimensionReferenceViewModel(element.DimensionReferenceSource);

                var dimensionTargetReferences = element.DimensionReferenceTargets.Select(MapToDimensionReferenceViewModel).ToList();

                // Flattens the element types of every category with this name whose Link flag
                // matches the template type.
                var elementTypes = _mepCategories.Value[element.ElementCategory.ToString()]
                    .Where(c => c.Link == (templateType == SettingTemplateType.Link)).SelectMany(e => e.ElementTypes);

                var settingViewModel = new DimensionSettingViewModel(element.ElementCategory,
                    sourceReference, dimensionTargetReferences, _dimensionStyles.Value, elementTypes);


                // Attaches each stored setting for this source category; a template with none
                // leaves the view model with only its reference and style choices.
                var referenceSettings =
                dimensionSettings?.Where(d => d.SourceElementCategory == element.ElementCategory).ToList()
                        ?? new List<DimensionSettingModel>();

                referenceSettings.ForEach(settingViewModel.AddDimensionSetting);

                yield return settingViewModel;
            }
        }

        private DimensionReferenceViewModel MapToDimensionReferenceViewModel(IDimensionReferenceModel model)
        {
            return new DimensionReferenceViewModel(model.Id, model.Category, model.Title, model.Placements);
        }

        public SettingTemplateViewModel GetDefaultSettingTemplateViewModel()
        {
            var dto = GetDefaultSettingTemplate();

            return MapToViewModel(dto);
        }
        /// <summary>
        /// Names that fail the file name check are ignored without any message. Missing project
        /// settings are created before the default name is written.
        /// </summary>
        public void SetDefaultSettingTemplate(string templateName)
        {
            if (!OtherImportantFunctionalities.Utility.IO.IsFileNameValid(templateName))
                return;

            var projectSettings = _settingsStorage.GetProjectSettings() ?? new ProjectSettings();

            projectSettings.DefaultSettingTemplate = templateName;

            _settingsStorage.SetProjectSettings(projectSettings);
        }
        /// <summary>
        /// A cancelled dialog writes nothing and leaves DocumentId unchanged. Otherwise the
        /// document id is stamped and the whole model is serialized as JSON, replacing any existing
        /// file.
        /// </summary>
        public void ExportSetting(SettingTemplateModel settingTemplate)
        {
            string filePath = GetExportFilePath(settingTemplate.Name);
            if (string.IsNullOrEmpty(filePath)) return;
            settingTemplate.DocumentId = _documentId;

            using (StreamWriter streamWriter = new StreamWriter(filePath))
            {
                string text = JsonConvert.SerializeObject((object)settingTemplate);
                streamWriter.WriteLine(text);
                streamWriter.Flush();
                streamWriter.Dispose();
            }
        }
        /// <summary>
        /// Virtual, so a subclass can supply a path without a dialog. Returns null when the dialog
        /// is closed or cancelled.
        /// </summary>
        public virtual string GetExportFilePath(string fileName)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = Properties.General.SaveFileDialogFilter,
                FileName = fileName
            };
            return !saveFileDialog.ShowDialog().GetValueOrDefault() ? (string)null : saveFileDialog.FileName;
        }

        public void DeleteSetting(string settingTemplateName)
        {
            _settingsStorage.DeleteSettingFile(settingTemplateName);
        }


        /// <summary>
        /// Reads the file, optionally asks before migrating, parses it, and remaps ids when it came
        /// from another document. It then stores the template under the file name and makes it the
        /// project default.
        /// </summary>
        public bool ImportNewTemplate(string importFile)
        {
            try
            {
                string text = File.ReadAllText(importFile);
                if (string.IsNullOrEmpty(text))
                {
                    // An empty file is reported and rejected before any JSON parsing.
                    _messageBoxService.Show(Resources.ImportSettingsBadFileError, Resources.ImportSettingsHeader, "Ok", SettingErrors.ErrorLevel.Error);
                    return false;
                }
                JObject @object = JObject.Parse(text);

                string text2 = @object[Properties.General.SettingJsonVersion]?.ToString();
                string value = @object[Properties.General.JsonDocumentGuid]?.ToString();
                // The prompt appears only when both the version differs from the latest and the
                // document GUID differs. A current-version file or one from this document imports
                // silently, and a missing key reads as null.
                if (text2 != SettingTemplateModel.LatestVesion && value != _documentId)
                {
                    string message = Properties.General.ImportSettingsMigrateMessage;
                    bool? flag = _messageBoxService.Show(message, Resources.ImportSettingsHeader, "Yes", SettingErrors.ErrorLevel.Warning);
                    // Declining or closing the dialog returns null or false, and either cancels
                    // the import.
                    if (!flag.GetValueOrDefault())
                    {
                        return false;
                    }
                }
                SettingTemplateModel settingTemplateModel = _settingTemplateParser.Parse(text);
                // Ids in a file from another document refer to that document, so they are
                // rematched by name here.
                if (settingTemplateModel.DocumentId != _documentId)
                {
                    settingTemplateModel = MapElementIdsFromOtherDocument(settingTemplateModel);
                }
                // The file name replaces any name inside the JSON, so importing renames the
                // template after the file.
                settingTemplateModel.Name = Path.GetFileNameWithoutExtension(importFile);
                SetToStorage(settingTemplateModel);
                // The imported template becomes the project default only if its name passes the
                // file name check in SetDefaultSettingTemplate.
                SetDefaultSettingTemplate(settingTemplateModel.Name);
                return true;
            }
            catch (OperationCanceledException)
            {
                // Only cancellation is caught here; JSON parse errors and file read errors
                // propagate to the caller.
                return false;
            }
        }


        /// <summary>
        /// Mutates the given template in place and returns the same instance with tag, mask and
        /// dimension ids rebuilt from this document.
        /// </summary>
        private SettingTemplateModel MapElementIdsFromOtherDocument(SettingTemplateModel settingTemplate)
        {
            settingTemplate.TagSettings = MapTagSettingsElementTypesIds(settingTemplate.TagSettings);
            settingTemplate.FamiliesToAvoid = MapMaskedFamiliesIds(settingTemplate.FamiliesToAvoid);
            settingTemplate.DimensionSettings = MapDimensionSettingsElementTypesIds(settingTemplate.DimensionSettings);
            return settingTemplate;
        }

        /// <summary>
        /// For each tag, it refreshes TagId by title and rebuilds family types, system types and
        /// fabrication services from this document's lists. Each entry keeps its old Selected value
        /// when a name matches.
        /// </summary>
        private List<TagSettingModel> MapTagSettingsElementTypesIds(List<TagSettingModel> settings)
        {
            var systemTypesLookup = _systemTypesLookup.Value;
            var fabricationServices = _fabricationServices.Value;
            var mechanicalFilters = _elementFilters.Value;

            foreach (var tag in settings)
            {
                //fix types lib
                var tagType = ResolveTagType(tag);

                var elementCategory = (BuiltInCategory)tag.ElementCategoryId;

                var elementTypeSelectModels = new List<Models.SettingTemplate.ElementTypeSelectModel>();
                var elementTypes = _allElementTypes.Value.Where(x => x.Category == elementCategory);
                foreach (var elementType in elementTypes)
                {
                    // A match needs an equal family name plus an equal name or type name.
                    // OrderBy(!Selected) sorts false first, so a selected match wins. Two matches
                    // with Selected false and true give the true one.
                    var elementTypeSelect = tag.FamilyTypes.Where(t => (t.Name == elementType.Name || t.TypeName == elementType.TypeName)
                        && t.FamilyName == elementType.FamilyName).OrderBy(t => !t.Selected).FirstOrDefault();
                    // Document types with no match in the old list are left out, and old entries
                    // with no matching document type disappear, so the new list holds only matched
                    // types.
                    if(elementTypeSelect == null)
                    {
                        continue;
                    }
                    //keep old val
                    var selected = elementTypeSelect.Selected;

                    var elementTypeSelectModel = new Models.SettingTemplate.ElementTypeSelectModel(elementType, selected);

                    //selected old one or default
                    elementTypeSelectModels.Add(elementTypeSelectModel);
                }

                tag.FamilyTypes = elementTypeSelectModels;

                var systemTypeSelectModels = new List<Models.SettingTemplate.SystemTypeSelectModel>();
                // Categories without system types get an empty list. Each document system type
                // keeps its old Selected by name, or null when the old template had no such name.
                var systemTypes = systemTypesLookup[elementCategory].FirstOrDefault() ?? new();

                foreach (var systemType in systemTypes)
                {
                    //keep old
                    bool? selected = tag.SystemTypes?.FirstOrDefault(s => s.Name == systemType.Name)?.Selected;

                    //new side
                    systemTypeSelectModels.Add(new Models.SettingTemplate.SystemTypeSelectModel(systemType.Id, systemType.Name, selected));
                }

                tag.SystemTypes = systemTypeSelectModels;

                var serviceTypeSelectViewModels = new List<Models.SettingTemplate.SystemTypeSelectModel>();

                // Every fabrication service in this document is listed for every tag, with old
                // selection carried over by name or null when new.
                foreach (var service in fabricationServices)
                {
                    //keep old
                    bool? selected = tag.FabricationSystemTypes?.FirstOrDefault(s => s.Name == service.Name)?.Selected;

                    //new side
                    serviceTypeSelectViewModels.Add(new Models.SettingTemplate.SystemTypeSelectModel(service.Id, service.Name, selected));
                }

                tag.FabricationSystemTypes = serviceTypeSelectViewModels;

                //filter

                var elementFilterModel = mechanicalFilters.FirstOrDefault(f => f.Name == tag.ElementFilter?.Name);

                // When no filter of that name exists in this document, ElementFilter keeps the
                // imported value, including the other document's id.
                if (elementFilterModel != null)
                {
                    tag.ElementFilter = new Models.SettingTemplate.ElementFilterModel(elementFilterModel.Id.GetIDValue(), elementFilterModel.Name);
                }
            }

            return settings;
        }

        /// <summary>
        /// Starts from this document's families with default selections, then copies Selected from
        /// old entries with an equal FullName. Families that only existed in the other document are
        /// dropped.
        /// </summary>
        private List<FamilyTypeSelectModel> MapMaskedFamiliesIds(List<FamilyTypeSelectModel> oldMaskSettings)
        {
            var maskFamilies = BuildDefaultFamiliesToAvoidSetting();
            foreach (var family in maskFamilies)
            {
                var assocOldMaskSettings = oldMaskSettings.FirstOrDefault(f => f.FullName == family.FullName);
                if (assocOldMaskSettings != null)
                    family.Selected = assocOldMaskSettings.Selected;
            }

            return maskFamilies;
        }

        private List<DimensionSettingModel> MapDimensionSettingsElementTypesIds(List<DimensionSettingModel> dimesionSettings)
        {
            foreach (var dimensionSetting in dimesionSettings)
            {
                // Rematches the style by title. A title with no linear dimension type of that
                // name, or no stored style, leaves DimensionStyle null.
                dimensionSetting.DimensionStyle = _dimensionStyles.Value.FirstOrDefault(d => d.Title == dimensionSetting.DimensionStyle?.Title);

                #region Redupicated element Types Mapping

                // Element types are rematched with the same rule as for tags: family name plus
                // name or type name, selected matches first, unmatched types dropped.
                var elementCategory = dimensionSetting.SourceElementCategory;

                var elementTypeSelectModels = new List<Models.SettingTemplate.ElementTypeSelectModel>();
                var elementTypes = _allElementTypes.Value.Where(x => x.Category == elementCategory);
                foreach (var elementType in elementTypes)
                {
                    var elementTypeSelect = dimensionSetting.ElementTypes.Where(t => (t.Name == elementType.Name || t.TypeName == elementType.TypeName)
                        && t.FamilyName == elementType.FamilyName).OrderBy(t => !t.Selected).FirstOrDefault();
                    if (elementTypeSelect == null)
                    {
                        continue;
                    }
                    //keep old val
                    var selected = elementTypeSelect.Selected;

                    var elementTypeSelectModel = new Models.SettingTemplate.ElementTypeSelectModel(elementType, selected: selected);

                    //selected old one or default
                    elementTypeSelectModels.Add(elementTypeSelectModel);
                }

                dimensionSetting.ElementTypes = elementTypeSelectModels;


                #endregion
            }

            return dimesionSettings;
        }

        /// <summary>
        /// Returns null for empty or unparsable JSON and for templates without content. Content
        /// means at least one tag with every title non-empty, or at least one dimension setting.
        /// Two tags with one empty title and no dimensions give null; adding one dimension setting
        /// returns the model.
        /// </summary>
        private SettingTemplateModel ValidateSettingJson(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            try
            {
                var settingFile = JsonConvert.DeserializeObject<SettingTemplateModel>(json);

                var validateHasTags = settingFile != null
                 && ((settingFile.TagSettings?.Any() == true && settingFile.TagSettings.All(t => !string.IsNullOrEmpty(t.TagTitle))) // has at least one not empty tag type
                    || (settingFile.DimensionSettings?.Any() == true));//any dimension


                return validateHasTags ? settingFile : null;
            }
            catch
            {
                // Every deserialization exception is turned into a null result rather than
                // propagated.
                return null;
            }
        }

    }
}
