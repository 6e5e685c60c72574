/*
 * A checkable system type entry identified by a long Id, with Title taken from Name and
 * Highlighted always false. Its tri-state Selected raises PropertyChanged only on change.
 */
using RalviNix.SmartAnnotation.Models;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class MepSystemTypeViewModel : INotifyPropertyChanged, ISelectableType, IEquatable<MepSystemTypeViewModel>
    {
        public string Name { get; set; }

        public long Id { get; }

        public MepSystemTypeViewModel(long id)
        {
            Id = id;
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

        public string Title => Name;

        public bool Highlighted => false;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool Equals(MepSystemTypeViewModel other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Id == other.Id;
        }

        /// <summary>
        /// Both Equals overloads compare Ids only, but this one also demands the exact runtime
        /// type, so a derived instance is never equal here.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((MepSystemTypeViewModel)obj);
        }

        /// <summary>
        /// Hashing the Id matches equality by Id. The type therefore keeps a stable hash as a
        /// dictionary key or in a set even though Name and Selected can change.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
