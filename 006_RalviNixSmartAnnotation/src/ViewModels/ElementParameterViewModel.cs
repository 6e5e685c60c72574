/*
 * Adds a tri-state Selected flag with change notification to the parameter model built from a
 * BuiltInParameter, so the parameter can be bound as a checkable item.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class ElementParameterViewModel : ElementParameterModel, INotifyPropertyChanged
    {
        public ElementParameterViewModel(BuiltInParameter parameter) : base(parameter)
        {
        }

        private bool? _selected;

        public bool? Selected
        {
            get => _selected;
            set
            {
                if (_selected == value)
                    return;

                _selected = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the Selected setter raises its
        /// notification under Selected. An unchanged value raises nothing.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
