/*
 * Lets several tag property sets be viewed and edited as one by wrapping a list of
 * ITagPropertiesViewModel items. Each getter reduces one property across all items. Booleans
 * become true, false or null when the items disagree, and other values become the shared value or
 * the type's default. Each setter uses reflection to write one value to every item. AddItem,
 * RemoveItem and Clear rebuild the merged filter lists and then raise PropertyChanged for the
 * interface's properties. ListChanged handlers on those merged lists copy a row's Selected value
 * back to the matching entry in each item.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using Visibility = System.Windows.Visibility;
using System.Reflection;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class TagPropertiesCollectionViewModel : RalviNix.SmartAnnotation.ViewModels.ITagPropertiesViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Items being edited together; the first one is the reference value for
        /// GetValueFromCollection and the source of ElementParameters, so order matters.
        /// </summary>
        private readonly List<ITagPropertiesViewModel> _tagPropertiesList;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Joins the item titles with "; ", so items titled A and B give "A; B"; an empty list
        /// gives an empty string.
        /// </summary>
        public string Title => !_tagPropertiesList.Any() ? string.Empty : string.Join("; ", _tagPropertiesList.Select(t => t.Title));

        /// <summary>
        /// The nullable booleans use the tri-state merge, where null means mixed: two items with
        /// true and false read as null, and assigning null writes null into both.
        /// </summary>
        public bool? RemoveNullTags
        {
            get => GetBooleanValueFromCollection(item => item.RemoveNullTags);
            set => SetValueInCollection(item => item.RemoveNullTags, value);
        }
        
        public bool? TagClustering
        {
            get => GetBooleanValueFromCollection(item => item.TagClustering);
            set => SetValueInCollection(item => item.TagClustering, value);
        }
        
        public bool? RemoveZeroTags
        {
            get => GetBooleanValueFromCollection(item => item.RemoveZeroTags);
            set => SetValueInCollection(item => item.RemoveZeroTags, value);
        }

        /// <summary>
        /// Gives a value only when every item holds a non-null value equal to the first item's;
        /// otherwise it gives null, and it also gives null when there are no items.
        /// </summary>
        public SpotDisplayElevationOption? SpotDisplayElevation
        {
            get => GetValueFromCollection<SpotDisplayElevationOption?>(item => item.SpotDisplayElevation);
            set => SetValueInCollection(item => item.SpotDisplayElevation, value);
        }

        /// <summary>
        /// ElementId values are matched with Equals against the first item's value; any mismatch or
        /// null on an item yields null.
        /// </summary>
        public ElementId SpotRelativeLevel
        {
            get => GetValueFromCollection<ElementId>(item => item.SpotRelativeLevel);
            set => SetValueInCollection(item => item.SpotRelativeLevel, value);
        }
        
        public bool? IsSpotElevationTag
        {
            get => GetBooleanValueFromCollection(item => item.IsSpotElevationTag);
            set => SetValueInCollection(item => item.IsSpotElevationTag, value);
        }
        
        public bool? IsRelativeSpotElevation
        {
            get => GetBooleanValueFromCollection(item => item.IsRelativeSpotElevation);
            set => SetValueInCollection(item => item.IsRelativeSpotElevation, value);
        }
        
        public double? MinLengthToIgnore
        {
            get => GetValueFromCollection<double?>(item => item.MinLengthToIgnore);
            set => SetValueInCollection(item => item.MinLengthToIgnore, value);
        }
        
        public double? MinSizeToIgnore
        {
            get => GetValueFromCollection<double?>(item => item.MinSizeToIgnore);
            set => SetValueInCollection(item => item.MinSizeToIgnore, value);
        }
        
        public bool? Alternate
        {
            get => GetBooleanValueFromCollection(item => item.Alternate);
            set => SetValueInCollection(item => item.Alternate, value);
        }

        public int? Distance
        {
            get => GetValueFromCollection<int?>(item => item.Distance);
            set => SetValueInCollection(item => item.Distance, value);
        }
        
        public bool? ParameterAlternate
        {
            get => GetBooleanValueFromCollection(item => item.ParameterAlternate);
            set => SetValueInCollection(item => item.ParameterAlternate, value);
        }

        public bool? TagTextAlternate
        {
            get => GetBooleanValueFromCollection(item => item.TagTextAlternate);
            set => SetValueInCollection(item => item.TagTextAlternate, value);
        }

        public bool? ElementDirectionAlternate
        {
            get => GetBooleanValueFromCollection(item => item.ElementDirectionAlternate);
            set => SetValueInCollection(item => item.ElementDirectionAlternate, value);
        }

        public bool? StartEndRouteAlternate
        {
            get => GetBooleanValueFromCollection(item => item.StartEndRouteAlternate);
            set => SetValueInCollection(item => item.StartEndRouteAlternate, value);
        }

        public bool? AllowTagOverlapHost
        {
            get => GetBooleanValueFromCollection(item => item.AllowTagOverlapHost);
            set => SetValueInCollection(item => item.AllowTagOverlapHost, value);
        }
        
        /// <summary>
        /// Non-nullable, so GetValueFromCollection returns false both for mixed items and for an
        /// empty list; a mixed state cannot be told apart from all false.
        /// </summary>
        public bool IsAllowedToRotate
        {
            get => GetValueFromCollection<bool>(item => item.IsAllowedToRotate);
            set => SetValueInCollection(item => item.IsAllowedToRotate, value);
        }
        
        public bool IsAllowedToModifyLeader
        {
            get => GetValueFromCollection<bool>(item => item.IsAllowedToModifyLeader);
            set => SetValueInCollection(item => item.IsAllowedToModifyLeader, value);
        }
        
        /// <summary>
        /// Uses the generic reader rather than the tri-state merge, so items {true, true} give true
        /// and {true, false} give null, but an empty list gives null instead of false.
        /// </summary>
        public bool? TagElementsInAssembly
        {
            get => GetValueFromCollection<bool?>(item => item.TagElementsInAssembly);
            set => SetValueInCollection(item => item.TagElementsInAssembly, value);
        }
        
        public bool? TagElementsInNestedFamilies
        {
            get => GetValueFromCollection<bool?>(item => item.TagElementsInNestedFamilies);
            set => SetValueInCollection(item => item.TagElementsInNestedFamilies, value);
        }

        public bool? TagElementsInAssociatedLevelOnly
        {
            get => GetValueFromCollection<bool?>(item => item.TagElementsInAssociatedLevelOnly);
            set => SetValueInCollection(item => item.TagElementsInAssociatedLevelOnly, value);
        }
        
        public bool? SingleTagPerRack
        {
            get => GetBooleanValueFromCollection(item => item.SingleTagPerRack);
            set => SetValueInCollection(item => item.SingleTagPerRack, value);
        }
        
        public TagRotationSetting? TagRotation
        {
            get => GetValueFromCollection<TagRotationSetting?>(item => item.TagRotation);
            set => SetValueInCollection(item => item.TagRotation, value);
        }
        
        public TagLeaderMode? TagLeaderMode
        {
            get => GetValueFromCollection<TagLeaderMode?>(item => item.TagLeaderMode);
            set => SetValueInCollection(item => item.TagLeaderMode, value);
        }
        
        /// <summary>
        /// Returns the first item's filter only if Equals against it holds for every item's filter;
        /// otherwise null.
        /// </summary>
        public ElementFilterModel ElementFilter
        {
            get => GetValueFromCollection<ElementFilterModel>(item => item.ElementFilter);
            set => SetValueInCollection(item => item.ElementFilter, value);
        }
        
        /// <summary>
        /// The merged filter lists have private setters and are replaced, not mutated, on each
        /// collection change, so bindings must pick up the new instances through PropertyChanged.
        /// </summary>
        public BindingList<MepSystemTypeViewModel> SystemTypeFilter { get; private set; }

        public BindingList<FabricationServiceViewModel> FabricationServiceFilter { get; private set; }
        
        public BindingList<WireShapeModel> WireShapeFilter { get; private set; }
        
        public BindingList<ElementDirectionModel> DirectionFilter { get; private set; }

        public BindingList<ElementTypeSelect> ElementTypes { get; private set; }

        public IReadOnlyCollection<TagTypeModel> TagTypes { get; private set; }

        /// <summary>
        /// Combo box for zero or one item and text box for two or more; the two visibilities are
        /// always opposite.
        /// </summary>
        public Visibility ComboBoxTagTypeVisibility => _tagPropertiesList.Count <= 1 ? Visibility.Visible : Visibility.Collapsed;

        public Visibility TextBoxTagTypeVisibility => _tagPropertiesList.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
        
        public ObservableCollection<object> SelectedTypes { get; set; }
        
        /// <summary>
        /// Taken from the first item only, on each collection change; null when the list is empty.
        /// </summary>
        public List<ElementParameterModel> ElementParameters { get; set; }

        public ElementParameterModel TagClusterCounterParameter
        {
            get => GetValueFromCollection<ElementParameterModel>(item => item.TagClusterCounterParameter);
            set => SetValueInCollection(item => item.TagClusterCounterParameter, value);
        }

        /// <summary>
        /// Every BindingList starts as an empty instance, so the first Init call can detach its
        /// handler from a real list rather than from null.
        /// </summary>
        public TagPropertiesCollectionViewModel(IReadOnlyCollection<TagTypeModel> tagTypes)
        {
            _tagPropertiesList = [];
            TagTypes = tagTypes;
            SystemTypeFilter = [];
            FabricationServiceFilter = [];
            WireShapeFilter = [];
            DirectionFilter = [];
            SelectedTypes = [];
            ElementTypes = [];
        }
        
        /// <summary>
        /// List.Add accepts the same item twice, and a duplicate would then count twice in every
        /// merge; ContainsItems tests by title.
        /// </summary>
        public void AddItem(ITagPropertiesViewModel tagProperties)
        {
            _tagPropertiesList.Add(tagProperties);
            OnCollectionChanged();
        }

        /// <summary>
        /// Removes only the first occurrence; if the item is absent the list is unchanged, but the
        /// merged lists are still rebuilt and notifications still raised.
        /// </summary>
        public void RemoveItem(ITagPropertiesViewModel tagProperties)
        {
            _tagPropertiesList.Remove(tagProperties);
            OnCollectionChanged();
        }

        public void Clear()
        {
            _tagPropertiesList.Clear();
            OnCollectionChanged();
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Rebuilds every merged list and refreshes ElementParameters before raising notifications,
        /// so handlers read the new state rather than the previous one.
        /// </summary>
        private void OnCollectionChanged()
        {
            InitFabricationServiceFilterCollection();
            InitSystemTypeFilterCollection();
            InitDirectionFilterCollection();
            InitWireShapeFilterCollection();
            InitElementTypesToIgnoreCollection();
            
            ElementParameters = _tagPropertiesList?.FirstOrDefault()?.ElementParameters;
            RaisePropertyChanged();
        }

        /// <summary>
        /// Raises one notification per property declared on ITagPropertiesViewModel, found by
        /// reflection, then RemoveNullTags and TagRotation by name.
        /// </summary>
        public void RaisePropertyChanged()
        {
            foreach (var property in typeof(ITagPropertiesViewModel).GetProperties())
            {
                OnPropertyChanged(property.Name);
            }
            OnPropertyChanged(nameof(RemoveNullTags));
            OnPropertyChanged(nameof(TagRotation));
        }

        private void InitElementTypesToIgnoreCollection()
        {
            // Detaches from the old list before replacing it, so edits to the previous instance no
            // longer reach the items.
            ElementTypes.ListChanged -= ElementTypes_ListChanged;
            
            if (_tagPropertiesList.Any())
            {
                // Merges by Id, using the group's first entry as the template: if item A has Id 5
                // selected and item B has Id 5 unselected, one row for 5 with Selected null
                // results; an Id held by only one item keeps that item's value.
                var selectedElementTypes = _tagPropertiesList
                    .SelectMany(s => s.ElementTypes)
                    .GroupBy(f => f.Id)
                    .Select(g => new ElementTypeSelect(g.FirstOrDefault()!)
                    {
                        Selected = GetBooleanValueFromCollection(g.Select(f => f.Selected).ToList())
                    }).ToList();

                // Builds the new list before attaching the handler, so filling it raises nothing
                // back into the items.
                ElementTypes = [..selectedElementTypes];
                
                ElementTypes.ListChanged += ElementTypes_ListChanged;
            }
            else
            {
                // With no items the new empty list gets no handler; the next call's unsubscribe is
                // then a no-op.
                ElementTypes = [];
            }
        }
        
        private void ElementTypes_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Takes the row at e.NewIndex, which for an item change is the edited row, and pushes
            // its Selected value to the items.
            var selectedFilter = ElementTypes[e.NewIndex];
            
            foreach (var viewModel in _tagPropertiesList)
            {
                foreach (var filter in viewModel.ElementTypes)
                {
                    // Only the first entry with a matching Id in each item is updated; items
                    // without that Id are left alone.
                    if (filter.Id != selectedFilter.Id) continue;

                    filter.Selected = selectedFilter.Selected;
                    break;
                }
            }
        }
        
        /// <summary>
        /// Lazily yields each entry's Id; a null list gives an empty sequence, and an entry that is
        /// not an ElementTypeSelect throws InvalidCastException from the typed foreach.
        /// </summary>
        private IEnumerable<long> ExtractElementTypes(IList items)
        {
            if (items == null) yield break;
            foreach (ElementTypeSelect item in items)
            {
                yield return item.Id;
            }
        }

        private void InitDirectionFilterCollection()
        {
            DirectionFilter.ListChanged -= DirectionFilter_ListChanged;

            if (_tagPropertiesList.Any())
            {
                // Groups on the Direction value itself, so each distinct direction gives one row
                // whose Selected is the tri-state merge of all items.
                var selectedFilters = _tagPropertiesList
                    .SelectMany(s => s.DirectionFilter)
                    .GroupBy(f => f.Direction)
                    .Select(g => new ElementDirectionModel(g.Key)
                    {
                        Selected = GetBooleanValueFromCollection(g.Select(f => f.Selected).ToList())
                    }).ToList();

                DirectionFilter = [..selectedFilters];
                
                DirectionFilter.ListChanged += DirectionFilter_ListChanged;
            }
            else
            {
                DirectionFilter = [];
            }
        }

        private void DirectionFilter_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Finds the edited row and copies its Selected to the first entry of the same
            // direction in each item.
            var selectedFilter = DirectionFilter[e.NewIndex];
            
            foreach (var viewModel in _tagPropertiesList)
            {
                foreach (var filter in viewModel.DirectionFilter)
                {
                    if (filter.Direction != selectedFilter.Direction) continue;

                    filter.Selected = selectedFilter.Selected;
                    break;
                }
            }
        }
        
        private void InitSystemTypeFilterCollection()
        {
            SystemTypeFilter.ListChanged -= SystemTypeFilter_ListChanged;

            if (_tagPropertiesList.Any())
            {
                // Grouped by Id, with the display name taken from the first entry in the group; a
                // name differing between items is not merged.
                var selectedFilters = _tagPropertiesList
                    .SelectMany(s => s.SystemTypeFilter)
                    .GroupBy(f => f.Id)
                    .Select(g => new MepSystemTypeViewModel(g.Key)
                    {
                        Name = g.FirstOrDefault()?.Name,
                        Selected = GetBooleanValueFromCollection(g.Select(f => f.Selected).ToList())
                    }).ToList();

                SystemTypeFilter = [..selectedFilters];
                
                SystemTypeFilter.ListChanged += SystemTypeFilter_ListChanged;
            }
            else
            {
                SystemTypeFilter = [];
            }
        }
        
        private void InitFabricationServiceFilterCollection()
        {
            // The handler is attached to ListChanged despite its name, and is detached here before
            // the list is replaced, as in the other Init methods.
            FabricationServiceFilter.ListChanged -= FabricationServiceFilter_CollectionChanged;

            if (_tagPropertiesList.Any())
            {
                var selectedFilters = _tagPropertiesList
                    .SelectMany(s => s.FabricationServiceFilter)
                    .GroupBy(f => f.Id)
                    .Select(g => new FabricationServiceViewModel(g.Key)
                    {
                        Name = g.FirstOrDefault()?.Name,
                        Selected = GetBooleanValueFromCollection(g.Select(f => f.Selected).ToList())
                    }).ToList();

                FabricationServiceFilter = [..selectedFilters];
                
                FabricationServiceFilter.ListChanged += FabricationServiceFilter_CollectionChanged;
            }
            else
            {
                FabricationServiceFilter = [];
            }
        }
        
        private void FabricationServiceFilter_CollectionChanged(object sender, ListChangedEventArgs e)
        {
            // Same write-back as the other handlers, keyed on Id.
            var selectedFilter = FabricationServiceFilter[e.NewIndex];
            
            foreach (var viewModel in _tagPropertiesList)
            {
                foreach (var filter in viewModel.FabricationServiceFilter)
                {
                    if (filter.Id != selectedFilter.Id) continue;

                    filter.Selected = selectedFilter.Selected;
                    break;
                }
            }
        }

        private void SystemTypeFilter_ListChanged(object sender, ListChangedEventArgs e)
        {
            var selectedFilter = SystemTypeFilter[e.NewIndex];
            
            foreach (var viewModel in _tagPropertiesList)
            {
                foreach (var filter in viewModel.SystemTypeFilter)
                {
                    if (filter.Id != selectedFilter.Id) continue;

                    filter.Selected = selectedFilter.Selected;
                    break;
                }
            }
        }

        private void InitWireShapeFilterCollection()
        {
            WireShapeFilter.ListChanged -= WireShapeFilter_ListChanged;

            if (_tagPropertiesList.Any())
            {
                // Grouped by WireShape, so each shape appears once in the merged list.
                var selectedFilters = _tagPropertiesList
                    .SelectMany(s => s.WireShapeFilter)
                    .GroupBy(f => f.WireShape)
                    .Select(g => new WireShapeModel(g.Key)
                    {
                        Selected = GetBooleanValueFromCollection(g.Select(f => f.Selected).ToList())
                    }).ToList();

                WireShapeFilter = [..selectedFilters];
                
                WireShapeFilter.ListChanged += WireShapeFilter_ListChanged;
            }
            else
            {
                WireShapeFilter = [];
            }
        }
        
        private void WireShapeFilter_ListChanged(object sender, ListChangedEventArgs e)
        {
            var selectedFilter = WireShapeFilter[e.NewIndex];
            
            foreach (var viewModel in _tagPropertiesList)
            {
                foreach (var filter in viewModel.WireShapeFilter)
                {
                    // Matches on the shape value and updates the first matching entry per item.
                    if (filter.WireShape != selectedFilter.WireShape) continue;

                    filter.Selected = selectedFilter.Selected;
                    break;
                }
            }
        }
        
        /// <summary>
        /// Empty gives false, all true gives true, all false gives false, and anything else gives
        /// null: [true, null] and [null, null] both give null.
        /// </summary>
        private bool? GetBooleanValueFromCollection(IList<bool?> collection)
        {
            if (!collection.Any()) return false;
            if (collection.All(s => s == true)) return true;
            return collection.All(s => s == false) ? false : (bool?)null;
        }
        
        /// <summary>
        /// The lambda must be a plain property access such as item =&gt; item.X; its body is read
        /// as a MemberExpression, and the property is then read by reflection on each item.
        /// </summary>
        private bool? GetBooleanValueFromCollection(Expression<Func<ITagPropertiesViewModel, bool?>> propertySelector)
        {
            if (_tagPropertiesList == null || !_tagPropertiesList.Any()) return false;
            var propertyInfo = (propertySelector.Body as MemberExpression)!.Member as PropertyInfo;
            // Examples: {true, true} gives true, {false, false} gives false, and {true, false} or
            // any null gives null.
            if (_tagPropertiesList.All(s => (bool?)propertyInfo!.GetValue(s) == true)) return true;
            return _tagPropertiesList.All(s => (bool?)propertyInfo!.GetValue(s) == false) ? false : (bool?)null;
        }

        /// <summary>
        /// Compares each item's boxed value with the first item's through Equals: Distance values
        /// 10 and 10 give 10, 10 and 12 give null, and a null on any item gives default.
        /// </summary>
        private T GetValueFromCollection<T>(Expression<Func<ITagPropertiesViewModel, T>> propertySelector)
        {
            if (_tagPropertiesList == null || !_tagPropertiesList.Any()) return default;
            var propertyInfo = (propertySelector.Body as MemberExpression)!.Member as PropertyInfo;
            var value = propertyInfo!.GetValue(_tagPropertiesList.FirstOrDefault());
            return _tagPropertiesList.All(t => propertyInfo!.GetValue(t)?.Equals(value) ?? false) ? (T)value : default;
        }

        /// <summary>
        /// Does nothing on an empty list, otherwise writes the same value to every item through
        /// reflection; it raises no PropertyChanged itself.
        /// </summary>
        private void SetValueInCollection<T>(Expression<Func<ITagPropertiesViewModel, T>> propertySelector, T value)
        {
            if (_tagPropertiesList == null || !_tagPropertiesList.Any()) return;
            var propertyInfo = (propertySelector.Body as MemberExpression)!.Member as PropertyInfo;
            foreach (var viewModel in _tagPropertiesList)
            {
                propertyInfo!.SetValue(viewModel, value);
            }
        }

        /// <summary>
        /// Unions the alternate parameter ids of the items that are TagPropertiesViewModel,
        /// treating a null list as empty and dropping duplicates; other item types are skipped.
        /// </summary>
        public List<int> GetBuiltInParameterIds()
        {
            return _tagPropertiesList.OfType<TagPropertiesViewModel>().SelectMany(t => t.AlternateParameters ?? Enumerable.Empty<int>()).Distinct().ToList();
        }
        
        public List<string> GetCustomParameters()
        {
            return _tagPropertiesList.OfType<TagPropertiesViewModel>().SelectMany(t => t.CustomParameters ?? Enumerable.Empty<string>()).Distinct().ToList();
        }

        /// <summary>
        /// Each item gets its own copy of the list, so later edits to one item's list do not reach
        /// the others or the caller; null assigns empty lists.
        /// </summary>
        public void SetBuiltInParameters(List<int> ids)
        {
            foreach (var item in _tagPropertiesList.OfType<TagPropertiesViewModel>())
                item.AlternateParameters = ids != null ? new List<int>(ids) : new List<int>();
        }
        
        /// <summary>
        /// Same copying rule as SetBuiltInParameters, applied to custom parameter names.
        /// </summary>
        public void SetCustomParameters(List<string> names)
        {
            foreach (var item in _tagPropertiesList.OfType<TagPropertiesViewModel>())
                item.CustomParameters = names != null ? new List<string>(names) : new List<string>();
        }
        
        /// <summary>
        /// Matches by Title string, not by reference, so a different instance with an equal title
        /// counts as already present.
        /// </summary>
        public bool ContainsItems(TagPropertiesViewModel viewModel)
        {
            return _tagPropertiesList.Any(t => t.Title == viewModel.Title);
        }
    }
}
