/*
 * Wraps an element type as a checkable item. The constructor copies the identifying fields from
 * any IElementType and builds a display title, while Selected, DefaultValue and Missing carry the
 * item's state in a filter list. Missing also drives Highlighted.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using System.ComponentModel;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class ElementTypeSelect : IElementType, INotifyPropertyChanged, ISelectableTypeWithDefaultValue
    {
        private bool? _selected;

        public bool? Selected
        {
            get => _selected;
            set
            {
                if (_selected == value)
                    return;

                _selected = value;
                OnPropertyChanged(nameof(Selected));
            }
        }

        public bool Missing { get; set; }

        public bool Highlighted => Missing;

        public bool DefaultValue { get; set; }

        public string Title { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ElementTypeSelect(IElementType elementType)
        {
            Name = elementType.Name;
            TypeName = elementType.TypeName;
            FamilyName = elementType.FamilyName;
            Id = elementType.Id;
            Category = elementType.Category;
            CategoryName = elementType.CategoryName;
            GroupName = elementType.GroupName;
            IsLinked = elementType.IsLinked;

            // Copying from an existing ElementTypeSelect keeps its title, which already carries
            // its host or linked prefix, so the prefix is not added twice. Any other source gets
            // the prefix chosen by IsLinked.
            if (elementType is ElementTypeSelect)
                Title = elementType.Title;
            else
                Title = (IsLinked ? Language.GetFunctionNames("Linked_") : Language.GetFunctionNames("Host_")) + elementType.Title;
        }

        /// <summary>
        /// Compares by Id against any IElementType, so an item equals the plain element type it was
        /// built from. Other objects fall back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is IElementType elementtype)
            {
                return Id == elementtype.Id;
            }
            else
                return base.Equals(obj);
        }

        #region IElementType

        public string Name { get; }

        public string TypeName { get; }

        public string FamilyName { get; }

        public long Id { get; }

        public BuiltInCategory Category { get; }

        public string CategoryName { get; }

        public string GroupName { get; }

        public bool IsLinked { get; }

        #endregion
    }
}
