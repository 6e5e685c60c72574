/*
 * Lets the user choose leader types with checkboxes in WrapPanel, each identified by its Tag
 * string, plus Auto and Customize radio buttons. The TagLeaderTypeMode dependency property and the
 * radio buttons keep each other in step. No more than two boxes stay checked: checked boxes are
 * tracked in the order they were checked, and a third check unchecks the oldest. Unchecked boxes
 * are reported as infeasible leaders, and switching to Auto restores the default set.
 */
using RalviNix.SmartAnnotation.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for LeaderTypesSetting.xaml
    /// </summary>
    public partial class LeaderTypesSetting : UserControl
    {
        /// <summary>
        /// Runs only when the property value actually changes, and it moves the radio buttons to
        /// match. The null checks cover calls made before the named parts exist.
        /// </summary>
        private static void SetLeaderTypeModeCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as LeaderTypesSetting;
            var newValue = (TagLeaderTypeMode)e.NewValue;

            if (control.RadioButtonLeaderTypeAuto != null)
                control.RadioButtonLeaderTypeAuto.IsChecked = newValue == TagLeaderTypeMode.Auto;
            if (control.RadioButtonLeaderTypeCustomize != null)
                control.RadioButtonLeaderTypeCustomize.IsChecked = newValue == TagLeaderTypeMode.Customize;
        }

        // Using a DependencyProperty as the backing store for TagLeaderTypeMode.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TagLeaderTypeModeProperty =
            DependencyProperty.Register("TagLeaderTypeMode", typeof(TagLeaderTypeMode), typeof(LeaderTypesSetting),
                new PropertyMetadata(TagLeaderTypeMode.Customize, new PropertyChangedCallback(SetLeaderTypeModeCallback)));

        public TagLeaderTypeMode TagLeaderTypeMode
        {
            get => (TagLeaderTypeMode)GetValue(TagLeaderTypeModeProperty);
            set => SetValue(TagLeaderTypeModeProperty, value);
        }

        // The maximum number of active leaders
        private const int MaxActiveLeaders = 2;
        /// <summary>
        /// Holds the checked boxes oldest first, so that index 0 is the one to uncheck.
        /// </summary>
        private readonly List<CheckBox> _activatedCheckBoxes;

        public LeaderTypesSetting()
        {
            InitializeComponent();

            this.BindCheckEvents();
            this._activatedCheckBoxes = new List<CheckBox>();
        }

        // Events
        private void BindCheckEvents()
        {
            // Binding
            foreach (var child in this.WrapPanel.Children.OfType<CheckBox>())
            {
                child.Checked += this.CheckBox_Checked;
                child.Unchecked += this.CheckBoxOnUnchecked;
            }
        }
        /*
        Only allow the max active leader count toggled button
        When user activates a leader type, if active count more than max active leaders
        it will automatically unactivate the first activated leader
        When user unactivates a leader, it is removed from the activated list
         */
        private void CheckBoxOnUnchecked(object sender, RoutedEventArgs e)
        {
            // Removing a box that is not in the list has no effect.
            this._activatedCheckBoxes.Remove(sender as CheckBox);
        }
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this._activatedCheckBoxes.Add(sender as CheckBox);

            // For example, checking A, B and then C gives [A, B, C]. Unchecking A raises
            // Unchecked, which removes it and leaves [B, C].
            if (this._activatedCheckBoxes.Count > MaxActiveLeaders)
                this._activatedCheckBoxes[0].IsChecked = false;
        }
        public void SetInfeasibleLeaders(IList<string> leaders)
        {
            foreach (var child in this.WrapPanel.Children.OfType<CheckBox>())
            {
                // Every box whose Tag is not in the list gets checked. Each check goes through
                // CheckBox_Checked, so the two-box limit still applies.
                child.IsChecked = !leaders.Contains((string)child.Tag);
            }
        }
        public IEnumerable<string> GetInfeasibleLeaders()
        {
            foreach (var checkBox in this.WrapPanel.Children.OfType<CheckBox>())
            {
                // A box with a null IsChecked value is not reported.
                if (checkBox.IsChecked == false)
                    yield return (string)checkBox.Tag;
            }
        }
        private void RadioButtonLeaderTypeMode_CheckChanged(object sender, RoutedEventArgs e)
        {
            var mode = TagLeaderTypeMode.Auto;
            // Mode falls back to Auto unless Customize is checked.
            if (this.RadioButtonLeaderTypeCustomize?.IsChecked ?? false) mode = TagLeaderTypeMode.Customize;
            if (this.RadioButtonLeaderTypeAuto?.IsChecked ?? false)
                ResetLeaderTypes();

            // Setting the property runs the callback only when the mode changes, and the callback
            // leaves the radio buttons as they already are.
            TagLeaderTypeMode = mode;
        }

        private void ResetLeaderTypes()
        {
            if (this.WrapPanel?.Children == null) return;

            // Each checkbox Tag has to parse as a LeaderTypes name, because Enum.Parse throws on a
            // name it does not know.
            var chosenLeaders = SettingTemplateModel.DefaultLeaderTypes();

            foreach (var child in this.WrapPanel.Children.OfType<CheckBox>())
            {
                var leader = (LeaderTypes)Enum.Parse(typeof(LeaderTypes), child.Tag.ToString()!);
                child.IsChecked = chosenLeaders.Contains(leader);
            }
        }
    }
}
