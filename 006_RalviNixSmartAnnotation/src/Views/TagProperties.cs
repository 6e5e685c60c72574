/*
 * Holds the tag-placement settings that a view binds to, and turns them into the plain values the
 * annotation code consumes. Each property setter, and each change inside a list or collection it
 * holds, raises PropertyChanged. Collection changes route through small handlers that pass one
 * name from the `fa.hi` calls. The constructor creates only the two element-type collections.
 * `DirectionFilter` must be assigned before `GetElementDirection` or `IsTagRiser` is called, while
 * `GetMaskFamilyTypes` accepts a missing `MaskTypes`.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using RalviNix.SmartAnnotation.Controls;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Views
{
    public class TagProperties : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _title;
        public string Title
        {
            get { return _title; }
            set { 
                _title = value;
                // Raises the notification on every assignment, even when the value is unchanged.
                OnPropertyChanged(fa.hi.aS());
            }
        }

        private TagRotationSetting _tagRotation;
        public TagRotationSetting TagRotation
        {
            get { return _tagRotation; }
            set
            {
                // Unlike most setters here, an equal value is ignored, so no redundant
                // notification is raised.
                if (_tagRotation == value)
                    return;
                _tagRotation = value;
                OnPropertyChanged(fa.hi.@as());
            }
        }

        /// <summary>
        /// Plain auto-property, so bound views get no change notification for it.
        /// </summary>
        public bool Alternate { get; set; }

        private int _distance;
        public int Distance
        {
            get { return _distance; }
            set
            {
                _distance = value;
                OnPropertyChanged(fa.hi.aT());
            }
        }

        private double _minLengthToIgnore;

        public double MinLengthToIgnore
        {
            get { return _minLengthToIgnore; }
            set
            {
                _minLengthToIgnore = value;
                OnPropertyChanged(fa.hi.at());
            }
        }

        private bool _removeNullTags;
        public bool RemoveNullTags
        {
            get { return _removeNullTags; }
            set { 
                _removeNullTags = value;
                OnPropertyChanged(fa.hi.aU());
            }
        }

        private bool _removeZeroTags;
        public bool RemoveZeroTags
        {
            get { return _removeZeroTags; }
            set
            {
                _removeZeroTags = value;
                OnPropertyChanged(fa.hi.au());
            }
        }

        private string _helperPointId;
        public string HelperPointId
        {
            get { return _helperPointId; }
            set
            {
                // String equality check, so assigning the same id again raises nothing.
                if (_helperPointId == value) return;
                _helperPointId = value;
                OnPropertyChanged(fa.hi.aV());
            }
        }

        private BindingList<ElementDirectionModel> _directionFilter;
        public BindingList<ElementDirectionModel> DirectionFilter
        {
            get { return _directionFilter; }
            set
            {
                _directionFilter = value;
                // Subscribes to the list that is passed in, so assigning null throws here. Because
                // BindingList forwards its items' PropertyChanged as ListChanged, toggling an
                // `ElementDirectionModel.Selected` also reaches this handler.
                _directionFilter.ListChanged += _directionFilter_ListChanged;
            }
        }

        private void _directionFilter_ListChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged(fa.hi.av());
        }

        private ObservableCollection<ElementTypeModel> _elementTypes;

        public ObservableCollection<ElementTypeModel> ElementTypes
        {
            get { return _elementTypes; }
            set
            {
                _elementTypes = value;
                // Additions, removals and replacements in the collection all raise the same
                // notification as `SelectedElementTypes`, through the overload below.
                _elementTypes.CollectionChanged += OnPropertyChanged;
            }
        }

        private ObservableCollection<object> _selectedElementTypes;
        public ObservableCollection<object> SelectedElementTypes
        {
            get { return _selectedElementTypes; }
            set
            {
                _selectedElementTypes = value;
                _selectedElementTypes.CollectionChanged += OnPropertyChanged;
            }
        }

        private BindingList<FamilyTypeSelect> _maskTypes;
        public BindingList<FamilyTypeSelect> MaskTypes
        {
            get { return _maskTypes; }
            set
            {
                _maskTypes = value;
                // Every change in the mask list, including item changes forwarded by the
                // BindingList, raises one notification.
                _maskTypes.ListChanged += _maskTypes_ListChanged;
            }
        }

        private void _maskTypes_ListChanged(object sender, ListChangedEventArgs e)
        {
            OnPropertyChanged(fa.hi.aW());
        }

        /// <summary>
        /// Shared handler for both observable collections, so a view cannot tell which collection
        /// changed from the name alone.
        /// </summary>
        private void OnPropertyChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(fa.hi.aw());
        }

        public TagProperties()
        {
            // These two start non-null, and assigning them here also attaches the change handlers.
            ElementTypes = new ObservableCollection<ElementTypeModel>();
            SelectedElementTypes = new ObservableCollection<object>();
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal RemoveNullTagOption GetRemoveNullTagOption()
        {
            // Starts with no flags. For example, if both booleans are true, the result combines
            // `RemoveZeroTags` and `RemoveNullTags`.
            RemoveNullTagOption option = 0;
            if (RemoveZeroTags)
                option |= RemoveNullTagOption.RemoveZeroTags;
            if (RemoveNullTags)
                option |= RemoveNullTagOption.RemoveNullTags;
            return option;
        }

        internal ElementDirection GetElementDirection()
        {
            // Only selected entries count, and a null `DirectionFilter` throws here.
            var directions = DirectionFilter.Where(c => c.Selected).Select(c => c.Direction).ToList();
            // Guards the empty case, because `Aggregate` without a seed throws on an empty
            // sequence. With nothing selected, the result is the zero value.
            if (!directions.Any()) return 0;
            // Combines the selected flags with OR. For example, two selected directions yield a
            // value that contains both.
            return directions.Aggregate((c, d) => c | d);
        }

        public List<int> GetSelectedElementTypes()
        {
            // Each item is cast to `ElementTypeModel`, so any other object in this collection
            // throws InvalidCastException. Each Id is then converted to int.
            return SelectedElementTypes.Select(c => (int)((ElementTypeModel)c).Id).ToList();
        }

        public List<string> GetMaskFamilyTypes()
        {
            // A null `MaskTypes` gives an empty list instead of throwing.
            return MaskTypes?.Where(c => c.Selected).Select(c => c.Name).ToList() ?? new List<string>();
        }

        public bool IsTagRiser()
        {
            // Tests for exact equality with `RiserDropper`, not for a flag bit, among the selected
            // entries only.
            return DirectionFilter.Where(c => c.Selected).Any(c => c.Direction == ElementDirection.RiserDropper);
        }

        /// <summary>
        /// One selectable entry in `DirectionFilter`. The direction and its display title are fixed
        /// when the entry is created, and only `Selected` can change.
        /// </summary>
        public class ElementDirectionModel : INotifyPropertyChanged
        {
            private bool _selected;
            public bool Selected
            {
                get { return _selected; }
                set
                {
                    if (_selected == value)
                        return;
                    _selected = value;
                    OnPropertyChanged(fa.hi.BF());
                }
            }

            private readonly ElementDirection _direction;
            public ElementDirection Direction
            {
                get { return _direction; }
            }

            private readonly string _title;
            public string Title
            {
                get { return _title; }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            public ElementDirectionModel(ElementDirection direction)
            {
                _direction = direction;
                // The title is read once from the enum's description and never refreshed.
                _title = GeneralAnnotationMethods.GetEnumDescription(direction);
            }

            protected void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
