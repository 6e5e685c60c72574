/*
 * Holds one filter entry (name, category ids, numeric id) with an observable selection flag, so
 * bound views hear only real changes to Selected; equality and hashing use Id alone, so instances
 * sharing an Id match in lists and sets.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalviNix.SmartAnnotation.Models
{
    public class ElementFilterModel : INotifyPropertyChanged
    {
        private string name;
        private List<int> categories;
        private int id;
        private bool selected;

        public string Name
        {
            get => name;
            set => name = value;
        }

        public List<int> Categories
        {
            get => categories;
            set => categories = value;
        }

        public int Id
        {
            get => id;
            set => id = value;
        }

        public bool Selected
        {
            get => selected;

            set
            {
                // Change is checked before assigning: setting true when already true raises
                // nothing, and Name, Categories and Id never notify.
                bool changed = selected != value;
                selected = value;
                if (changed)
                    OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override bool Equals(object other)
        {
            if (other == null)
                return false;

            // An object of another type gives a null Id, and comparing an int with null yields
            // false.
            return this.Id == (other as ElementFilterModel)?.Id;
        }

        public override int GetHashCode()
        {
            // Returning Id keeps hashing consistent with Equals.
            return Id;
        }  
        
        public override string ToString()
        {
            return Name;
        }
    }
}
