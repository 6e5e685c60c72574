/*
 * Pairs a Revit ViewType with a selection flag and an ArrangerAction so it can appear in a
 * bindable list. Title is the enum name, built again on each read.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models
{
    public class ViewTypeModel : INotifyPropertyChanged
    {
        public ViewTypeModel(ViewType viewType)
        {
            ViewType = viewType;
        }

        public string Title => ViewType.ToString();

        /// <summary>
        /// Raises no PropertyChanged, so bindings do not see later changes to it.
        /// </summary>
        public ArrangerAction Action { get; set; }

        public ViewType ViewType { get; }

        bool selected;
        public bool Selected
        {
            get => selected;
            set
            {
                if (selected == value) return;
                selected = value;
                // CallerMemberName supplies "Selected" as the property name, and an unchanged
                // value returns early without notifying.
                OnPropertyChanged();
            }
        }
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
