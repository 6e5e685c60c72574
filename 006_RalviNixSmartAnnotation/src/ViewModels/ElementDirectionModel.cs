/*
 * Represents one ElementDirection choice in a direction filter list. It has a display title taken
 * from the enum description and a tri-state Selected flag that notifies only on change. Two
 * instances are equal when both direction and Selected match, and the hash combines the same two
 * values, so equal instances hash alike.
 */
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models;
using System;
using System.ComponentModel;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class ElementDirectionModel : INotifyPropertyChanged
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

        public ElementDirection Direction { get; }

        public string Title { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Leaves Selected null; callers set it afterwards, as CreateDirectionFilterList does.
        /// </summary>
        public ElementDirectionModel(ElementDirection direction)
        {
            Direction = direction;
            Title = direction.GetEnumDescription();
        }

        public ElementDirectionModel(ElementDirection direction, bool isSelected)
        {
            Direction = direction;
            Title = direction.GetEnumDescription();
            Selected = isSelected;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool Equals(ElementDirectionModel other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Selected takes part in equality, so toggling a checkbox changes both the Equals
            // results and the hash of the instance.
            return Direction.Equals(other.Direction) && Selected == other.Selected;
        }

        public override bool Equals(object obj) => Equals(obj as ElementDirectionModel);

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 17;

                hash = hash * 23 + Direction.GetHashCode();
                // A null Selected contributes 0, the same as false, so the two collide in the hash
                // while Equals still tells them apart.
                hash = hash * 23 + (Selected?.GetHashCode() ?? 0);

                return hash;
            }
        }
    }
}
