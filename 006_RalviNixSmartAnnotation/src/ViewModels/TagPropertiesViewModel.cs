/*
 * Backs an editor for one tag type's placement settings. The constructor reads a TagTypeModel, a
 * saved TagSettingModel, element and category info and the available systems, filters and
 * fabrication services. It copies them into properties that raise PropertyChanged, and into
 * BindingLists of selectable filter items. Setting TagType also derives the title, whether
 * rotation and leader editing are allowed, and the spot-elevation flags. The internal and public
 * Get* methods turn the edited state back into flag enums, plain models or ids, reading the same
 * backing fields the properties write. ResolveMissinElementTypesByDefaultValue and
 * ResetMissingElementTypes adjust the element-type list after it has been built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.SettingTemplate;
using RalviNix.SmartAnnotation.Properties;
using Newtonsoft.Json;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class TagPropertiesViewModel : ITagPropertiesViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Tag types whose category equals this id, or spot tag types, get a fixed leader mode.
        /// Both the constructor and the TagType setter compare against it.
        /// </summary>
        private const long MultiCategoryTagsCategoryId = -2005027L;

        #region Properties
        public event PropertyChangedEventHandler PropertyChanged;
        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stays null until a matching filter is assigned, because the setter rejects null.
        /// </summary>
        private ElementFilterModel _elementFilter;
        public ElementFilterModel ElementFilter
        {
            get => _elementFilter;
            set
            {
                if (value == null)
                {
                    return;
                }

                // Assigning a filter with the same Id as the current one is a no-op, so no
                // PropertyChanged is raised for an equivalent instance.
                if (_elementFilter?.Id == value.Id)
                {
                    return;
                }
                _elementFilter = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// The bool? properties below store a plain bool. Assigning null (for example from an
        /// indeterminate checkbox) stores false, and the getter then returns false, never null.
        /// </summary>
        private bool _tagElementsInAssembly;
        public bool? TagElementsInAssembly
        {
            get => _tagElementsInAssembly;
            set
            {
                _tagElementsInAssembly = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }
        private bool _TagElementsInNestedFamilies;
        public bool? TagElementsInNestedFamilies
        {
            get => _TagElementsInNestedFamilies;
            set
            {
                _TagElementsInNestedFamilies = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }
        private bool _TagElementsInAssociatedLevelOnly;
        public bool? TagElementsInAssociatedLevelOnly
        {
            get => _TagElementsInAssociatedLevelOnly;
            set
            {
                _TagElementsInAssociatedLevelOnly = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }
        private bool _singleTagPerRack;
        public bool? SingleTagPerRack
        {
            get => _singleTagPerRack;
            set
            {
                _singleTagPerRack = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }
        /// <summary>
        /// Starts as true. The constructor and the TagType setter set it to false for
        /// multi-category and spot tag types.
        /// </summary>
        private bool _isAllowedToModifyLeader = true;
        /// <summary>
        /// Shortens the tag type name for display. With len 13, a 20-character name becomes its
        /// first 10 characters followed by Resources.TripleDots. A name of 13 characters or fewer
        /// is returned unchanged.
        /// </summary>
        public string SummarizedTagName()
        {
            const int len = 13;
            return TagType.Name.Length > len ? TagType.Name[..(len - 3)] + Resources.TripleDots : TagType.Name;
        }

        public string ElementCategory { get; }
        public string ElementCategoryTitle { get; }

        /// <summary>
        /// GetRotationSetting reads this field directly.
        /// </summary>
        private TagRotationSetting _tagRotation;
        public TagRotationSetting? TagRotation
        {
            get => _tagRotation;
            set
            {
                // The comparison is lifted over the nullable. Assigning null when the field holds
                // a value is therefore not equal, and it stores the enum's zero value.
                if (_tagRotation == value)
                {
                    return;
                }

                _tagRotation = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }

        public bool? ParameterAlternate { get; set; }

        private bool _isAllowedToRotate;
        public bool IsAllowedToRotate
        {
            get => _isAllowedToRotate;
            // Turning rotation off forces TagRotation to Auto. Turning it on leaves the current
            // rotation untouched.
            set
            {
                _isAllowedToRotate = value;
                if (!value)
                {
                    this.TagRotation = TagRotationSetting.Auto;
                }
            }
        }

        public bool IsAllowedToModifyLeader
        {
            get => _isAllowedToModifyLeader;
            set
            {
                _isAllowedToModifyLeader = value;
            }
        }

        /// <summary>
        /// True when the saved alternate distance was positive. GetAlternateDistance uses it to
        /// decide whether Distance counts.
        /// </summary>
        public bool? Alternate { get; set; }

        public List<int> AlternateParameters { get; set; } = new List<int>();
        public List<string> CustomParameters { get; set; } = new List<string>();

        private int _distance;
        public int? Distance
        {
            get => _distance;
            set
            {
                _distance = value.GetValueOrDefault();
                OnPropertyChanged();
            }
        }

        private double _minLengthToIgnore;
        public double? MinLengthToIgnore
        {
            get => _minLengthToIgnore;
            set
            {
                _minLengthToIgnore = value.GetValueOrDefault();
                OnPropertyChanged();
            }
        }

        private double _minSizeToIgnore;
        public double? MinSizeToIgnore
        {
            get => _minSizeToIgnore;
            set
            {
                _minSizeToIgnore = value.GetValueOrDefault();
                OnPropertyChanged();
            }
        }

        private bool _removeNullTags;
        public bool? RemoveNullTags
        {
            get => _removeNullTags;
            set
            {
                _removeNullTags = value.GetValueOrDefault();
                OnPropertyChanged();

            }
        }

        private bool _removeZeroTags;
        public bool? RemoveZeroTags
        {
            get => _removeZeroTags;
            set
            {
                _removeZeroTags = value.GetValueOrDefault();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// GetSpotDisplayElevationSetting returns this field directly.
        /// </summary>
        private SpotDisplayElevationOption _spotDisplayElevation;
        public SpotDisplayElevationOption? SpotDisplayElevation
        {
            get => _spotDisplayElevation;
            set
            {
                if (_spotDisplayElevation == value)
                {
                    return;
                }

                _spotDisplayElevation = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }

        private string _helperPointId;
        public string HelperPointId
        {
            get => _helperPointId;
            set
            {
                // An equal string (ordinal comparison) skips the notification.
                if (_helperPointId == value)
                {
                    return;
                }

                _helperPointId = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each setter below stores the list and subscribes to ListChanged, so toggling an item's
        /// selection inside the list is reported as a change of the view model.
        /// </summary>
        private BindingList<ElementDirectionModel> _directionFilter;
        public BindingList<ElementDirectionModel> DirectionFilter
        {
            get => _directionFilter;
            set
            {
                _directionFilter = value;
                _directionFilter.ListChanged += DirectionFilterOnListChanged;
            }
        }

        private BindingList<WireShapeModel> _wireShapeFilter;
        public BindingList<WireShapeModel> WireShapeFilter
        {
            get => _wireShapeFilter;
            set
            {
                _wireShapeFilter = value;
                _wireShapeFilter.ListChanged += WireShapeFilterOnListChanged;
            }
        }

        private BindingList<ElementTypeSelect> _elementTypes;
        public BindingList<ElementTypeSelect> ElementTypes
        {
            get => _elementTypes;
            set 
            { 
                _elementTypes = value;
                _elementTypes.ListChanged += ElementTypes_ListChanged;
            }
        }

        private BindingList<MepSystemTypeViewModel> _systemTypeFilter;
        public BindingList<MepSystemTypeViewModel> SystemTypeFilter
        {
            get => _systemTypeFilter;
            set
            {
                _systemTypeFilter = value;
                _systemTypeFilter.ListChanged += _systemNameFilter_ListChanged;
            }
        }

        /// <summary>
        /// This list is only replaced whole. Edits inside it raise no PropertyChanged here.
        /// </summary>
        private BindingList<FabricationServiceViewModel> _fabricationServiceFilter;
        public BindingList<FabricationServiceViewModel> FabricationServiceFilter
        {
            get => _fabricationServiceFilter;
            set
            {
                _fabricationServiceFilter = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds only the category's writable parameters, filtered in the constructor.
        /// </summary>
        public List<ElementParameterModel> ElementParameters { get; set; }

        private ElementParameterModel _tagClusterCounterParameter;
        public ElementParameterModel TagClusterCounterParameter
        {
            get => _tagClusterCounterParameter;
            set
            {
                _tagClusterCounterParameter = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Copied from the saved settings in the constructor and read-only afterwards.
        /// </summary>
        public System.Windows.Point AbsolutePosition { get; }

        private bool _isSpotElevationTag;
        public bool? IsSpotElevationTag
        {
            get => _isSpotElevationTag;
            set
            {
                _isSpotElevationTag = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }
        private bool _isRelativeSpotElevation;
        public bool? IsRelativeSpotElevation
        {
            get => _isRelativeSpotElevation;
            set
            {
                _isRelativeSpotElevation = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as InvalidElementId until the constructor assigns the saved level.
        /// GetSpotRelativeLevelSetting converts it to a long.
        /// </summary>
        private ElementId _relativeLevel = ElementId.InvalidElementId;
        public ElementId SpotRelativeLevel
        {
            get => _relativeLevel;
            set
            {
                if (_relativeLevel == value)
                {
                    return;
                }
                _relativeLevel = value;
                this.OnPropertyChanged();
            }
        }

        private bool _tagClustering;
        public bool? TagClustering
        {
            get => _tagClustering;
            set
            {
                _tagClustering = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }

        private bool _tagTextAlternate;
        public bool? TagTextAlternate
        {
            get => _tagTextAlternate;
            set
            {
                _tagTextAlternate = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }

        private bool _elementDirectionAlternate;
        public bool? ElementDirectionAlternate
        {
            get => _elementDirectionAlternate;
            set
            {
                _elementDirectionAlternate = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }

        private bool _startEndRouteAlternate;
        public bool? StartEndRouteAlternate
        {
            get => _startEndRouteAlternate;
            set
            {
                _startEndRouteAlternate = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }

        private TagLeaderMode _tagLeaderMode;
        public TagLeaderMode? TagLeaderMode
        {
            get => _tagLeaderMode;
            set
            {
                // Same lifted comparison as TagRotation: null stores the enum's zero value.
                if (_tagLeaderMode == value)
                {
                    return;
                }

                _tagLeaderMode = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }

        private bool _allowTagOverlapHost;
        public bool? AllowTagOverlapHost
        {
            get => _allowTagOverlapHost;
            set 
            { 
                _allowTagOverlapHost = value.GetValueOrDefault();
                this.OnPropertyChanged();
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Each handler relays a change inside its list as a PropertyChanged event raised by this
        /// view model.
        /// </summary>
        private void ElementTypes_ListChanged(object sender, ListChangedEventArgs e)
        {
            this.OnPropertyChanged();
        }

        private void DirectionFilterOnListChanged(object sender, ListChangedEventArgs e)
        {
            this.OnPropertyChanged();
        }

        private void WireShapeFilterOnListChanged(object sender, ListChangedEventArgs e)
        {
            this.OnPropertyChanged();
        }

        private void _systemNameFilter_ListChanged(object sender, ListChangedEventArgs e)
        {
            this.OnPropertyChanged();
        }
        #endregion

        /// <summary>
        /// CallerMemberName fills in the calling member's name, so property setters can call this
        /// without arguments.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Builds a flag set from the two checkboxes. Both on yields RemoveZeroTags |
        /// RemoveNullTags, and both off yields 0.
        /// </summary>
        internal RemoveNullTagOption GetRemoveTagOptions()
        {
            RemoveNullTagOption removablOptions = 0;
            if (RemoveZeroTags.GetValueOrDefault())
                removablOptions |= RemoveNullTagOption.RemoveZeroTags;

            if (RemoveNullTags.GetValueOrDefault())
                removablOptions |= RemoveNullTagOption.RemoveNullTags;

            return removablOptions;
        }

        internal ElementDirection GetDirectionFilterOption()
        {
            // Collects the Direction of every item whose Selected is true. Null and false both
            // count as unselected.
            var dirParts = this.DirectionFilter.Where(t => t.Selected.GetValueOrDefault())
                .Select(t => t.Direction).ToList();

            // Aggregate without a seed throws on an empty sequence, so an empty selection returns
            // 0 explicitly.
            if (!dirParts.Any()) return 0;

            // ORs the chosen flags together, e.g. two selected directions yield a value with both
            // bits set.
            return dirParts.Aggregate((a, b) => a | b);
        }

        internal WireShape GetWireShapeFilterOption()
        {
            // Same pattern as the direction filter: OR of the selected wire shapes, or 0 when none
            // is selected.
            var parts = this.WireShapeFilter.Where(t => t.Selected.GetValueOrDefault())
                .Select(t => t.WireShape).ToList();

            if (!parts.Any()) return 0;

            return parts.Aggregate((a, b) => a | b);
        }

        public List<ElementTypeSelectModel> GetSelectedElementTypes()
        {
            // Projects the whole list to new ElementTypeSelectModel instances, then keeps those
            // marked Selected.
            return GetElementTypes().Where(t => t.Selected).ToList();
        }

        public List<ElementTypeSelectModel> GetElementTypes()
        {
            return this.ElementTypes.Select(x => new ElementTypeSelectModel(x)).ToList();
        }

        public List<SystemTypeSelectModel> GetSystemTypes()
        {
            return this.SystemTypeFilter.Select(s => new SystemTypeSelectModel(s.Id, s.Name, s.Selected)).ToList();
        }

        public List<SystemTypeSelectModel> GetFabricationServices()
        {
            return this.FabricationServiceFilter.Select(s => new SystemTypeSelectModel(s.Id, s.Name, s.Selected)).ToList();
        }

        /// <summary>
        /// Returns the distance only when alternating is enabled. With Alternate false and Distance
        /// 300 the result is 0, and with Alternate true it is 300.
        /// </summary>
        public int GetAlternateDistance()
        {
            return this.Alternate.GetValueOrDefault() ? this.Distance.GetValueOrDefault() : 0;
        }

        public TagRotationSetting GetRotationSetting()
        {
            return _tagRotation;
        }

        public SpotDisplayElevationOption GetSpotDisplayElevationSetting()
        {
            return _spotDisplayElevation;
        }

        public long GetSpotRelativeLevelSetting()
        {
            return _relativeLevel.GetIDValue();
        }

        /// <summary>
        /// Maps the chosen filter to the settings-template model by Id and Name. It returns null
        /// when no filter is chosen.
        /// </summary>
        internal Models.SettingTemplate.ElementFilterModel GetElementFilterModel()
        {
            return this.ElementFilter != null ? new Models.SettingTemplate.ElementFilterModel(this.ElementFilter.Id, this.ElementFilter.Name) : null;
        }

        private string _message;
        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                this.OnPropertyChanged();
            }
        }

        private TagTypeModel _tagType;
        public TagTypeModel TagType
        {
            get => _tagType;
            set
            {
                // A null tag type is ignored, and all derived state stays as it was.
                if (value == null)
                {
                    return;
                }

                _tagType = value;
                this.Title = _tagType.Name;
                // A tag type that rotates automatically disables manual rotation. Through the
                // IsAllowedToRotate setter, this also forces TagRotation to Auto.
                this.IsAllowedToRotate = !_tagType.AutoRotate;
                this.IsSpotElevationTag = this._tagType.IsSpotTagType;
                this.IsRelativeSpotElevation = this._tagType.IsRelativeSpotElevation;
                // Multi-category and spot tag types lock the leader: editing is disabled and the
                // mode is forced to Always, overriding any saved mode. Other tag types re-enable
                // leader editing but keep the current mode.
                if ((long)_tagType.Category == MultiCategoryTagsCategoryId || _tagType.IsSpotTagType)
                {
                    IsAllowedToModifyLeader = false;
                    TagLeaderMode = RalviNix.SmartAnnotation.Models.TagLeaderMode.Always;
                }
                else
                {
                    IsAllowedToModifyLeader = true;
                }
            }
        }

        /// <summary>
        /// True when at least one element type had no saved entry in the settings. It is false when
        /// the list is null.
        /// </summary>
        public bool ElementTypesMissing => ElementTypes?.Any(t => t.Missing) ?? false;

        public TagPropertiesViewModel(
            TagTypeModel tagTypeModel,
            TagSettingModel tagSettings,
            ElementInfoModel elementInfo,
            ElementCategoryModel categoryModel,
            IEnumerable<IElementType> systems,
            List<ElementFilterModel> elementFilters,
            IList<FabricationServiceViewModel> serviceFilters)
        {
            // For locked tag types the saved leader mode is not loaded. The TagType assignment
            // further down sets it to Always.
            if ((long)tagTypeModel.Category == MultiCategoryTagsCategoryId || tagTypeModel.IsSpotTagType)
            {
                IsAllowedToModifyLeader = false;
            }
            else
            {
                this.TagLeaderMode = tagSettings.TagLeaderMode;
            }

            this.IsSpotElevationTag = tagTypeModel.IsSpotTagType;
            this.IsRelativeSpotElevation = tagTypeModel.IsRelativeSpotElevation;
            this.ElementCategory = tagSettings.ElementCategory;
            this.ElementCategoryTitle = categoryModel.GroupName;
            this.RemoveNullTags = tagSettings.RemoveTagOptions.HasFlag(RemoveNullTagOption.RemoveNullTags);
            this.RemoveZeroTags = tagSettings.RemoveTagOptions.HasFlag(RemoveNullTagOption.RemoveZeroTags);
            this.HelperPointId = tagSettings.HelperPointId;
            // Element types are built from the saved family types before TagType is assigned, and
            // their selection state comes only from the settings.
            this.ElementTypes = GetElementTypesToIgnore(tagSettings, categoryModel.ElementTypes);
            this.TagType = tagTypeModel;
            // Auto-rotating tag types always use Auto. Otherwise the saved rotation is restored.
            this.TagRotation = tagTypeModel.AutoRotate ? TagRotationSetting.Auto : tagSettings.TagRotation;
            this.SpotDisplayElevation = tagSettings.SpotDisplayElevation;
            this.SpotRelativeLevel = tagSettings.SpotRelativeLevel.CreateElementId();
            // A saved distance of 0 or less means alternating was off. The distance itself is
            // still copied to Distance below.
            this.Alternate = tagSettings.AlternateDistance > 0;
            this.TagTextAlternate = tagSettings.AlternateTagText;
            this.ElementDirectionAlternate = tagSettings.AlternateElementDirection;
            this.StartEndRouteAlternate = tagSettings.AlternateStartEndRoute;

            this.Distance = tagSettings.AlternateDistance;
            // New lists are made so that editing them here does not alter the lists held by the
            // settings object. A null saved list becomes empty.
            this.AlternateParameters = tagSettings.AlternateParameters != null ? new List<int>(tagSettings.AlternateParameters) : new List<int>();
            this.CustomParameters = tagSettings.CustomParameters != null ? new List<string>(tagSettings.CustomParameters) : new List<string>();
            // Parameter-based alternation counts as on when either parameter list has entries.
            this.ParameterAlternate = AlternateParameters.Any() || CustomParameters.Any();

            this.MinLengthToIgnore = tagSettings.MinLengthToIgnore;
            this.AllowTagOverlapHost = tagSettings.AllowTagOverlapHost;
            this.MinSizeToIgnore = tagSettings.MinSizeToIgnore;
            this.TagElementsInAssembly = tagSettings.TagElementInAssembly;
            this.TagElementsInNestedFamilies = tagSettings.TagElementsInNestedFamilies;
            this.TagElementsInAssociatedLevelOnly = tagSettings.TagElementsInAssociatedLevelOnly;
            this.SingleTagPerRack = tagSettings.SingleTagPerRack;
            this.TagClustering = tagSettings.TagClustering;
            // Finds the saved filter among the available ones by Id. When none matches,
            // FirstOrDefault yields null, the setter ignores it and no filter is chosen.
            this.ElementFilter = elementFilters.FirstOrDefault(f => f.Id == tagSettings.ElementFilter?.Id);

            // Offset is offered only for curve elements; see CreateDirectionFilterList.
            this.DirectionFilter = CreateDirectionFilterList(tagSettings.DirectionFilter, elementInfo.IsCurveElement);
            this.WireShapeFilter = CreateWireShapeFilterList(tagSettings.WireShapeFilter);
            this.SystemTypeFilter = CreateSystemNameFilterList(tagSettings.SystemTypes, systems);
            this.FabricationServiceFilter = CreateFabricationServiceFilterList(elementInfo.Fabrication, tagSettings.FabricationSystemTypes, serviceFilters);
            this.ElementParameters = categoryModel.Parameters.Where(p => !p.IsReadOnly).ToList();

            // Chosen from all category parameters, including read-only ones, by Equals against the
            // saved parameter. It is null when none matches.
            this.TagClusterCounterParameter = categoryModel.Parameters.FirstOrDefault(p => p.Equals(tagSettings.TagClusterCounterParameter));
            this.AbsolutePosition = tagSettings.AbsolutePosition;
        }

        private BindingList<MepSystemTypeViewModel> CreateSystemNameFilterList(List<SystemTypeSelectModel> systemTypeSettings, IEnumerable<IElementType> systems)
        {
            // Copies the systems through a JSON round trip, so each becomes an independent
            // MepSystemTypeViewModel whose selection can change without touching the source
            // objects.
            var systemsList = JsonConvert.DeserializeObject<List<MepSystemTypeViewModel>>(JsonConvert.SerializeObject(systems));
            var noFilter = systemTypeSettings == null || !systemTypeSettings.Any();

            foreach (var system in systemsList)
            {
                // No saved selection selects everything. Otherwise a system is selected when the
                // settings mark it selected, or when the settings do not mention it at all. With
                // settings {A selected, B unselected} and systems A, B, C, the result is A true, B
                // false, C true.
                system.Selected = noFilter || systemTypeSettings.Where(x => x.Selected).Any(x => x.Id == system.Id) || !systemTypeSettings.Any(x => x.Id == system.Id);
            }

            var types = new BindingList<MepSystemTypeViewModel>(systemsList);
            return types;
        }

        private BindingList<FabricationServiceViewModel> CreateFabricationServiceFilterList(bool isFabrication, List<SystemTypeSelectModel> serviceSettings, IEnumerable<FabricationServiceViewModel> modelFabServices)
        {
            // Non-fabrication elements, or a model without services, get an empty list.
            if (!isFabrication || modelFabServices.Count() == 0) return new BindingList<FabricationServiceViewModel>();

            // Only ids saved as selected are kept. Unlike system types, a service missing from the
            // settings is unselected whenever at least one id is saved.
            var filterIds = serviceSettings?.Where(s => s.Selected).Select(s => s.Id).ToHashSet() ?? new HashSet<long>();
            var noFilter = filterIds.Count == 0;
            // The JSON round trip makes independent copies, as in CreateSystemNameFilterList.
            var serviceList = JsonConvert.DeserializeObject<List<FabricationServiceViewModel>>(JsonConvert.SerializeObject(modelFabServices));
            foreach (var service in serviceList)
                service.Selected = noFilter || filterIds.Contains(service.Id);
            return new BindingList<FabricationServiceViewModel>(serviceList);
        }

        private BindingList<ElementTypeSelect> GetElementTypesToIgnore(TagSettingModel tagsSettings, IList<IElementType> elementTypes)
        {
            // A category without element types yields an empty list, which also makes
            // ElementTypesMissing false.
            if (elementTypes == null) return new BindingList<ElementTypeSelect>();

            // Saved family types are grouped by Id, so a duplicate saved Id resolves to its first
            // entry.
            var ignoreElementsLookup = tagsSettings.FamilyTypes?.ToLookup(t => t.Id);
            var items = new List<ElementTypeSelect>();
            foreach (var elementType in elementTypes)
            {
                // The element type's saved entry, or null when the settings never recorded this
                // type.
                var ignoreElement = ignoreElementsLookup != null ? ignoreElementsLookup[elementType.Id].FirstOrDefault() : null;
                // Selected stays null for unsaved types. DefaultValue is the saved selection, or
                // true for a type that is not a fabrication type. Missing marks the types absent
                // from the settings.
                var item = new ElementTypeSelect(elementType)
                {
                    Selected = ignoreElement?.Selected,
                    DefaultValue = ignoreElement?.Selected ?? (!elementType.IsFabricationType() && true),
                    Missing = ignoreElement == null
                };
                items.Add(item);
            }

            // When the settings hold no family types at all, every type is selected. This replaces
            // the null Selected values that would otherwise remain.
            var noSelection = !(tagsSettings.FamilyTypes?.Any() ?? false);
            if (noSelection)
                items.ForEach(t => t.Selected = true);

            return new BindingList<ElementTypeSelect>(items);
        }

        private BindingList<ElementDirectionModel> CreateDirectionFilterList(ElementDirection direction, bool isLinearElement)
        {
            var directionItems = new List<ElementDirectionModel>();
            // Each defined ElementDirection value becomes one selectable item, selected when the
            // saved flags contain it.
            foreach (var itemDir in Enum.GetValues(typeof(ElementDirection)))
            {
                if (!isLinearElement && (ElementDirection)itemDir == ElementDirection.Offset)
                {
                    // ignore offset in non-linear elements
                    continue;
                }
                var item = new ElementDirectionModel((ElementDirection)itemDir) { Selected = direction.HasFlag((ElementDirection)itemDir) };
                directionItems.Add(item);
            }

            // Items are listed by descending enum value.
            var types = new BindingList<ElementDirectionModel>(directionItems.OrderByDescending(t => t.Direction).ToList());
            return types;
        }

        private BindingList<WireShapeModel> CreateWireShapeFilterList(WireShape wireShape)
        {
            var wireShapeItems = new List<WireShapeModel>();
            foreach (var itemDir in Enum.GetValues(typeof(WireShape)))
            {
                // Same construction as the direction list, without any value being skipped.
                var item = new WireShapeModel((WireShape)itemDir) { Selected = wireShape.HasFlag((WireShape)itemDir) };
                wireShapeItems.Add(item);
            }

            var types = new BindingList<WireShapeModel>(wireShapeItems.OrderByDescending(t => t.WireShape).ToList());
            return types;
        }

        /// <summary>
        /// Fills each element type whose Selected is still null with its DefaultValue. Explicit
        /// true or false choices are kept.
        /// </summary>
        internal void ResolveMissinElementTypesByDefaultValue()
        {
            foreach (var elementType in ElementTypes)
            {
                if (!elementType.Selected.HasValue)
                    elementType.Selected = elementType.DefaultValue;
            }
        }

        /// <summary>
        /// Clears the Missing marker on every element type, so ElementTypesMissing becomes false.
        /// Selections are not changed.
        /// </summary>
        internal void ResetMissingElementTypes()
        {
            foreach (var elementType in ElementTypes)
            {
                elementType.Missing = false;
            }
        }
    }
}
