/*
 * An observable list of ElementTypeSelect items with an extra ListChanged event. The event fires
 * only when TriggerListChanged is called, and it always reports an item change at index 0.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class ElementTypeCollection : ObservableCollection<ElementTypeSelect>
    {
        public new event ListChangedEventHandler ListChanged;

        public ElementTypeCollection(List<ElementTypeSelect> list) : base(list)
        {
        }

        public ElementTypeCollection()
        {
        }

        public void TriggerListChanged()
        {
            ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemChanged, 0));
        }
    }
}
