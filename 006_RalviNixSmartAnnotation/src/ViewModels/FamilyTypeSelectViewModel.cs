/*
 * A family type from FamilyTypeModel made checkable. It adds a tri-state Selected with change
 * notification, a Title equal to Name, and DefaultValue and Missing flags; Highlighted is always
 * false.
 */
using RalviNix.SmartAnnotation.Models;
using Autodesk.Revit.DB;
using System.ComponentModel;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class FamilyTypeSelectViewModel : FamilyTypeModel, INotifyPropertyChanged, ISelectableTypeWithDefaultValue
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

        public string Title => Name;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// OnPropertyChanged raises this event, the one declared here with new, so Selected changes
        /// are reported through it.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        public FamilyTypeSelectViewModel(string name, 
                                        BuiltInCategory category, 
                                        string categoryTitle) 
                                        : base(name, category, categoryTitle)
        {
        }

        public bool DefaultValue { get; set; }
        public bool Missing { get; set; }
        public bool Highlighted => false;
    }
}
