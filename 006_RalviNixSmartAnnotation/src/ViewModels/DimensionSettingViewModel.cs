/*
 * Backs the settings editor for dimensions of one Revit category. It holds the source reference,
 * the target references and placements a user can pick, the dimension styles and element types on
 * offer, and the list of dimension rules. The constructor fixes the pick lists and which preview
 * is visible. AddNewItem builds a rule from the current target choices with default filters, while
 * AddDimensionSetting rebuilds a rule from a saved DimensionSettingModel. Both hand each rule the
 * shared Dimensions collection, and DeleteItem revalidates the rules left after a removal.
 * GetElementTypes and CreateDirectionFilterList turn saved filter values into the selectable lists
 * a rule shows.
 */
using RalviNix.SmartAnnotation.Comparers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.SettingTemplate;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.RevitBox.Mvvm;
using RalviNix.RevitBox.Mvvm.Interfaces;
using RalviNix.SmartAnnotation.Views.Collections;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Visibility = System.Windows.Visibility;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class DimensionSettingViewModel : BaseViewModel
    {
        #region  Fields

        public BuiltInCategory _category;
        #endregion Fields

        public BuiltInCategory Category
        {
            get => _category;
            set
            {
                _category = value;
                OnPropertyChanged(nameof(Category));
            }
        }

        public Visibility LinearElementDimensionPreviewVisibility { get; }

        public Visibility PointElementDimensionPreviewVisibility { get; }

        public bool IsSupportLinkedElements { get; set; }

        public DimensionReferenceViewModel SourceReference { get; }

        public DimensionPlacement SourcePlacement { get; set; }

        private DimensionReferenceViewModel _targetReference;

        /// <summary>
        /// Keeps the current TargetPlacement when the new reference offers it. Otherwise it
        /// switches to the reference's first placement, or to the enum default if the reference has
        /// none, so reference and placement stay consistent. The placement notification is raised
        /// before the reference one.
        /// </summary>
        public DimensionReferenceViewModel TargetReference
        {
            get => _targetReference;
            set
            {
                _targetReference = value;
                if (!value.Placements.Contains(TargetPlacement))
                    TargetPlacement = value.Placements.FirstOrDefault();
                OnPropertyChanged(nameof(TargetReference));
            }
        }

        public DimensionPlacement _targetPlacement;

        public DimensionPlacement TargetPlacement
        {
            get => _targetPlacement;
            set
            {
                _targetPlacement = value;
                OnPropertyChanged(nameof(TargetPlacement));
            }
        }


        public List<DimensionReferenceViewModel> TargetReferences { get; }

        public List<DimensionStyleModelViewModel> DimensionStyles { get; }

        public List<IElementType> ElementTypes { get; }

        public ObservableCollection<DimensionReferenceSettingViewModel> Dimensions { get; set; }

        private DimensionReferenceSettingViewModel _selectedDimension;

        public DimensionReferenceSettingViewModel SelectedDimension
        {
            get => _selectedDimension;
            set
            {
                _selectedDimension = value;
                OnPropertyChanged(nameof(SelectedDimension));
            }
        }

        public Dictionary<AnnotationHostType, string> TargetReferenceHostTypes { get; }

        private AnnotationHostType _selectedTargetReferenceHostType;

        public AnnotationHostType SelectedTargetReferenceHostType
        {
            get => _selectedTargetReferenceHostType;
            set
            {
                _selectedTargetReferenceHostType = value;
                OnPropertyChanged(nameof(SelectedTargetReferenceHostType));
            }
        }

        /// <summary>
        /// False both when Dimensions is null and when it holds no rules.
        /// </summary>
        public bool HasValue => Dimensions?.Any() ?? false;

        public IRelayCommand AddNewItemCommand { get; }

        public IRelayCommand DeleteDimnesionCommand { get; }


        /// <summary>
        /// TargetReference is set before any placement is chosen. Its setter therefore replaces the
        /// default TargetPlacement with the first placement of the first target reference whenever
        /// the default is not among that reference's placements. Styles are copied into view models
        /// that carry only a title and an id.
        /// </summary>
        public DimensionSettingViewModel(BuiltInCategory category,
                                         DimensionReferenceViewModel sourceReference,
                                         List<DimensionReferenceViewModel> targetReferences,
                                         IList<DimensionStyleModel> dimensionStyles,
                                         IEnumerable<IElementType> elementTypes)
        {
            Category = category;
            SourceReference = sourceReference;
            TargetReferences = targetReferences;
            TargetReference = targetReferences.FirstOrDefault();
            DimensionStyles = dimensionStyles.Select(t => new DimensionStyleModelViewModel(t.Title, t.Id)).ToList();
            ElementTypes = elementTypes.ToList();

            // A source that can be dimensioned at its object center is treated as a point element.
            // For example, placements containing ObjectCenter make the point preview visible and
            // collapse the linear one, and any other set gives the reverse.
            var visibility = sourceReference.Placements.Contains(DimensionPlacement.ObjectCenter);

            LinearElementDimensionPreviewVisibility = visibility ? Visibility.Collapsed : Visibility.Visible;
            PointElementDimensionPreviewVisibility = visibility ? Visibility.Visible : Visibility.Collapsed;

            AddNewItemCommand = new RelayCommand(AddNewItem);
            DeleteDimnesionCommand = new RelayCommand<DimensionReferenceSettingViewModel>(DeleteItem);

            Dimensions = new ObservableCollection<DimensionReferenceSettingViewModel>();

            TargetReferenceHostTypes = new()
            {
                [AnnotationHostType.Element] = Language.GetFunctionNames("CategoryElement"),
                [AnnotationHostType.LinkElement] = Language.GetFunctionNames("CategoryLinkElement")
            };

            // Linked elements count as supported unless a caller later sets this to false.
            IsSupportLinkedElements = true;
        }

        /// <summary>
        /// Removing a rule that is not in the list leaves the list unchanged, but the remaining
        /// rules are still revalidated.
        /// </summary>
        private void DeleteItem(DimensionReferenceSettingViewModel model)
        {
            Dimensions.Remove(model);
            // A rule that duplicated the removed one is checked again, so its error clears.
            foreach (var dimension in Dimensions)
                dimension.ValidateProperties();
        }


        /// <summary>
        /// Builds a rule from the current target reference and placement and the fixed source. It
        /// starts with every element type selected, only the Normal direction selected, distances
        /// from 0.01 up to double.MaxValue and no minimum run length. Nothing is added while no
        /// target reference is chosen.
        /// </summary>
        internal void AddNewItem()
        {
            if (TargetReference == null) return;

            var item = new DimensionReferenceSettingViewModel(Dimensions)
            {
                DimensionStyles = DimensionStyles,
                SelectedDimensionStyle = DimensionStyles.FirstOrDefault(),
                ElementTypes =
                new BindingList<ElementTypeSelect>(ElementTypes.Select(t => new ElementTypeSelect(t)
                { Selected = true }).ToList()),
                SecondReferences = TargetReferences,
                SecondReference = TargetReference,
                SecondPlacement = TargetPlacement,
                FirstReference = SourceReference,
                FirstPlacement = SourcePlacement,

                DirectionFilter = new ObservableCollectionWithItemPropertyChanged<ElementDirectionModel>()
                {
                    new ElementDirectionModel(ElementDirection.Normal, true),
                    new ElementDirectionModel(ElementDirection.RiserDropper, false)
                },

                MinDistance = 0.01,
                MaxDistance = double.MaxValue,
                MinRunLength = 0,
                SelectedTargetReferenceHostType = SelectedTargetReferenceHostType
            };

            // A rule equal to an existing one under PropertyBasedEqualityComparer is dropped, so
            // repeating the same choices adds only one rule.
            if (Dimensions.Contains(item, new PropertyBasedEqualityComparer()))
                return;

            Dimensions.Add(item);
            // The new rule becomes the selection, so the editor shows it.
            SelectedDimension = item;
        }


        /// <summary>
        /// Restores a saved rule, and silently skips a saved target category that has no matching
        /// target reference. Unlike AddNewItem there is no duplicate check, so each saved model
        /// yields one rule. A saved style id that is not among DimensionStyles leaves
        /// SelectedDimensionStyle null.
        /// </summary>
        internal void AddDimensionSetting(DimensionSettingModel model)
        {
            if (TargetReferences.FirstOrDefault(t => t.Category == model.TargetElementCategory) == null)
                return;

            // Whether the category is a curve element decides which direction list
            // CreateDirectionFilterList builds.
            var isElementHasFilter = ElementTypeRepository.MechanicalElementsLookup[Category].IsCurveElement;

            var item = new DimensionReferenceSettingViewModel(Dimensions)
            {
                DimensionStyles = DimensionStyles,
                SelectedDimensionStyle = DimensionStyles.FirstOrDefault(t => t.Id == model.DimensionStyle?.Id),
                ElementTypes = GetElementTypes(model.ElementTypes),
                SecondReferences = TargetReferences,
                SecondReference = TargetReferences.FirstOrDefault(t => t.Category == model.TargetElementCategory),
                SecondPlacement = model.TargetReference,
                FirstReference = SourceReference,
                FirstPlacement = model.SourceReference,
                DirectionFilter = CreateDirectionFilterList(model.DirectionFilter, isElementHasFilter),

                MaxDistance = model.MaxDistanceFilter,
                MinDistance = model.MinDistanceFilter,
                MinRunLength = model.MinRunLengthFilter,
                Id = model.Id,
                SelectedTargetReferenceHostType = model.TargetReferenceHostType
            };

            Dimensions.Add(item);
            SelectedDimension = item;
        }


        /// <summary>
        /// Builds the list from the current ElementTypes rather than from the saved entries, so
        /// saved entries for types that no longer exist are dropped. For example, take saved
        /// settings holding id 5 with Selected false, and current host types 5 and 7, where 7 is
        /// not a fabrication type. Type 5 becomes Selected false, DefaultValue false, Missing
        /// false. Type 7 becomes Selected null, DefaultValue true, Missing true.
        /// </summary>
        private BindingList<ElementTypeSelect> GetElementTypes(List<ElementTypeSelectModel> elementTypesSettings)
        {
            // Null settings give a null lookup, and the ?. chain below then treats every type as
            // having no saved entry.
            var settingsLookup = elementTypesSettings?.ToLookup(t => t.Id);

            var result = new List<ElementTypeSelect>();
            foreach (var type in ElementTypes) //get updated elementTypes from revitContext
            {
                var elementTypeSettings = settingsLookup?[type.Id]?.FirstOrDefault();
                // A type with no saved entry keeps Selected null and defaults to selected unless
                // it is a fabrication type. It is marked Missing only when it comes from the host
                // model.
                var itemViewModel = new ElementTypeSelect(type)
                {
                    Selected = elementTypeSettings?.Selected,
                    DefaultValue = (elementTypeSettings?.Selected) ?? !type.IsFabricationType(),
                    Missing = elementTypeSettings is null && !type.IsLinked
                };
                result.Add(itemViewModel);
            }

            // With no saved settings at all, every type starts selected, and the null Selected
            // values set above are replaced.
            bool elementTypeSettingsIsNullOrEmpty = elementTypesSettings?.Any() != true;
            if (elementTypeSettingsIsNullOrEmpty)
                result.ForEach(t => t.Selected = true);

            var bindingList = new BindingList<ElementTypeSelect>(result);

            return bindingList;
        }

        /// <summary>
        /// For non-curve categories the saved value is ignored and both Normal and RiserDropper are
        /// selected. For curve categories, each ElementDirection value except Offset becomes an
        /// entry that is selected when the saved flags include it. The entries are listed from the
        /// highest enum value to the lowest.
        /// </summary>
        private ObservableCollectionWithItemPropertyChanged<ElementDirectionModel> CreateDirectionFilterList(
            ElementDirection direction, bool isElementHasFilter)
        {
            ObservableCollectionWithItemPropertyChanged<ElementDirectionModel> list;
            if (!isElementHasFilter)
                list = new ObservableCollectionWithItemPropertyChanged<ElementDirectionModel>
        {
            new ElementDirectionModel(ElementDirection.Normal, true),
                    new ElementDirectionModel(ElementDirection.RiserDropper, true)
        };
            else
            {
                var tempDirections = new List<ElementDirectionModel>();
                foreach (ElementDirection d in Enum.GetValues(typeof(ElementDirection)))
                {
                    if (d == ElementDirection.Offset)
                        continue;

                    var item = new ElementDirectionModel(d)
                    {
                        Selected = direction.HasFlag(d)
                    };
                    tempDirections.Add(item);
                }

                list = new ObservableCollectionWithItemPropertyChanged<ElementDirectionModel>(tempDirections.
                                OrderByDescending(t => t.Direction).ToList());
            }

            return list;
        }
    }
}
