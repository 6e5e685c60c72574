/*
 * Multi-select combo box whose drop-down starts with a "Select all" check box, followed by the
 * given selectable items. Setting ItemsSource rebuilds the list through SetItems. While the
 * drop-down is open, the editable text filters the items by title. When it closes, the text is
 * replaced by the comma-joined titles of the selected items. The select-all check box is created
 * once and placed at the top of every rebuilt list, and checking or unchecking it sets each item's
 * Selected value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for CheckComboBox.xaml
    /// </summary>
    public partial class CheckComboBox
    {
        /// <summary>
        /// Changing this value calls SetItemSource, which passes the new items on to SetItems; a
        /// null value gives an empty list.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable<ISelectableType>), typeof(CheckComboBox),
            new PropertyMetadata(null, SetItemSource));

        public IEnumerable<ISelectableType> ItemsSource
        {
            get => (IEnumerable<ISelectableType>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// This box is created once and reused as the content of the first row each time SetItems
        /// runs.
        /// </summary>
        private readonly CheckBox _checkBoxSelectAllSystems;

        private static void SetItemSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CheckComboBox;
            var value = e.NewValue as IEnumerable<ISelectableType>;
            control?.SetItems(value);
        }

        public CheckComboBox()
        {
            InitializeComponent();

            _checkBoxSelectAllSystems = new CheckBox
            {
                Content = "Select all",
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            // Both events go to one handler, which copies the box's checked state onto every item.
            _checkBoxSelectAllSystems.Checked += _checkBoxSelectAllSystems_Checked;
            _checkBoxSelectAllSystems.Unchecked += _checkBoxSelectAllSystems_Checked;
        }

        public void SetItems(IEnumerable<ISelectableType> items)
        {
            // The select-all row must stay at index 0 and the items container at index 1, because
            // ItemsComboBox_OnTextChanged reads the container by that position. A null item list
            // is replaced by an empty one.
            var composite = new CompositeCollection()
            {
                new ComboBoxItem()
                {
                    Content = _checkBoxSelectAllSystems,
                    BorderThickness = new Thickness(0, 0, 0, 1),
                    BorderBrush = Brushes.LightGray
                },
                new CollectionContainer(){Collection = items?.ToList()??new List<ISelectableType>()}
            };
            ItemsComboBox.ItemsSource = composite;
            // Refreshes the summary text for the new items; it is empty when none of them are
            // selected.
            ItemsComboBox_OnDropDownClosed(null, null);
        }

        public void ClearItems()
        {
            ItemsComboBox.Text = null;
            ItemsComboBox.ItemsSource = null;
        }

        private void _checkBoxSelectAllSystems_Checked(object sender, RoutedEventArgs e)
        {
            // The select-all row is not an ISelectableType, so the cast skips it.
            foreach (var item in ItemsComboBox.Items)
            {
                var systemItem = item as ISelectableType;
                if (systemItem != null) systemItem.Selected = _checkBoxSelectAllSystems.IsChecked;
            }
        }

        private void ItemsComboBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var compositeCollection = ItemsComboBox.ItemsSource as CompositeCollection;
            if (compositeCollection == null) return;
            var collectionContainer = compositeCollection[1] as CollectionContainer;
            var dataView = CollectionViewSource.GetDefaultView(collectionContainer.Collection);

            // The filter applies only while the user types in an open drop-down, so the summary
            // text written on close never hides any items.
            if (string.IsNullOrWhiteSpace(ItemsComboBox.Text) || !ItemsComboBox.IsDropDownOpen)
            {
                dataView.Filter = null;
                return;
            }

            // The match is a case-insensitive substring test on Title: typing "duct" keeps "Supply
            // Duct".
            dataView.Filter = o =>
            {
                var item = o as ISelectableType;
                return item?.Title.ToLower().Contains(ItemsComboBox.Text.ToLower()) ?? false;
            };
        }

        private void ItemsComboBox_OnDropDownOpened(object sender, EventArgs e)
        {
            // Clearing the summary text also clears the filter, so the drop-down opens with every
            // item visible.
            ItemsComboBox.Text = string.Empty;
            if (ItemsComboBox.Template.FindName("PART_Popup", ItemsComboBox) is System.Windows.Controls.Primitives.Popup part_Popup
                && part_Popup.Child is FrameworkElement part_PopupChild)
            {
                part_PopupChild.MinWidth = MeasureMaxWidthOfItems();
            }
        }

        private double MeasureMaxWidthOfItems()
        {
            // 200 is the minimum width; if every title is narrower than that, the popup is still
            // at least 200 plus the extra room.
            double maxItemWidth = 200;
            foreach (var item in ItemsComboBox.Items)
            {
                if (item is ISelectableType selectionItem)
                {
                    var measureString = new FormattedText(selectionItem.Title, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                        new Typeface(ItemsComboBox.FontFamily, ItemsComboBox.FontStyle, ItemsComboBox.FontWeight, ItemsComboBox.FontStretch), ItemsComboBox.FontSize, Brushes.Black,
                        VisualTreeHelper.GetDpi(ItemsComboBox).PixelsPerDip);

                    maxItemWidth = Math.Max(maxItemWidth, measureString.Width);
                }
            }
            // Adds room for the scroll bar and a margin of 50: a widest title of 260 with a
            // 17-wide scroll bar gives 327.
            return maxItemWidth + SystemParameters.VerticalScrollBarWidth + 50;
        }

        private void ItemsComboBox_OnDropDownClosed(object sender, EventArgs e)
        {
            SetComboBoxText();
        }

        internal void SetComboBoxText()
        {
            var selectedSystems = new List<ISelectableType>();
            foreach (var item in ItemsComboBox.Items)
            {
                var systemItem = item as ISelectableType;
                // A null Selected value counts as not selected.
                if (systemItem != null && systemItem.Selected.GetValueOrDefault()) selectedSystems.Add(systemItem);
            }
            // Titles are joined with a bare comma, as in "A,B".
            ItemsComboBox.Text = selectedSystems.Count == 0 ? string.Empty : string.Join(",", selectedSystems.Select(t => t.Title));
        }

        private void ItemsComboBox_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Any key opens the drop-down and keeps it open during edits, which lets the typed
            // text act as a filter.
            ItemsComboBox.IsDropDownOpen = true;
            ItemsComboBox.StaysOpenOnEdit = true;
        }
    }
}
