/*
 * Observable collection that re-raises any element's PropertyChanged as its own
 * ItemPropertyChanged event. It hooks items as they are added and unhooks them as they are
 * removed, so listeners see edits inside items as well as list changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace RalviNix.SmartAnnotation.Views.Collections
{
    public class ObservableCollectionWithItemPropertyChanged<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        public ObservableCollectionWithItemPropertyChanged()
        {
            CollectionChanged += this.OnCollectionChanged;
        }

        public ObservableCollectionWithItemPropertyChanged(List<T> list) : base(list)
        {
            // The base constructor copies the list without raising CollectionChanged, so the
            // initial items are hooked here.
            foreach (T item in list)
            {
                item.PropertyChanged += OnItemPropertyChanged;
            }
            CollectionChanged += this.OnCollectionChanged;
        }

        /// <summary>
        /// A replace carries both NewItems and OldItems, so the incoming item is hooked and the
        /// outgoing one unhooked.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    item.PropertyChanged += OnItemPropertyChanged;
                }
            }
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    item.PropertyChanged -= OnItemPropertyChanged;
                }
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(sender, e);
        }

        public event PropertyChangedEventHandler ItemPropertyChanged;
    }
}
