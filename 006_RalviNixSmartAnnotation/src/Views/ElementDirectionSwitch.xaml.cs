/*
 * Three-way switch for a TagRotationSetting in which the Horizontal, Vertical and Auto toggle
 * buttons act like radio buttons backing SelectedValue. When SelectedValue is set from code or a
 * binding, SetSelectedValue updates each button's IsChecked. When the user checks a button, the
 * other buttons in PanelButtons are unchecked and the new value is written back.
 * AllowSelectDirection enables or disables only the Horizontal and Vertical buttons.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for ElementDirectionSwitch.xaml
    /// </summary>
    public partial class ElementDirectionSwitch : UserControl
    {
        /// <summary>
        /// Defaults to true. The callback runs only when the value changes, so the default alone
        /// does not set IsEnabled on any button.
        /// </summary>
        public static readonly DependencyProperty AllowSelectDirectionDependencyProperty =
            DependencyProperty.Register("AllowSelectDirection", typeof(bool), typeof(ElementDirectionSwitch),
                new PropertyMetadata(true, SetIsAuto));

        /// <summary>
        /// Defaults to Auto. The change callback does not run for the default, so the buttons are
        /// synced only once the value first changes.
        /// </summary>
        public static readonly DependencyProperty SelectedValueDependencyProperty =
            DependencyProperty.Register("SelectedValue", typeof(TagRotationSetting),
                typeof(ElementDirectionSwitch),
                new PropertyMetadata(TagRotationSetting.Auto, SetSelectedValue));

        private static void SetSelectedValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ElementDirectionSwitch swtch = d as ElementDirectionSwitch;
            TagRotationSetting value = (TagRotationSetting)e.NewValue;

            // For Horizontal, Vertical or Auto, exactly one button ends up checked. Checking it
            // raises Checked, and ToggleButtonCheckChanged writes back the same value, which does
            // not fire this callback again.
            swtch.ButtonHorizontal.IsChecked = value == TagRotationSetting.Horizontal;
            swtch.ButtonVertical.IsChecked = value == TagRotationSetting.Vertical;
            swtch.ButtonAuto.IsChecked = value == TagRotationSetting.Auto;
        }

        public TagRotationSetting SelectedValue
        {
            get { return (TagRotationSetting)GetValue(SelectedValueDependencyProperty); }
            set { SetValue(SelectedValueDependencyProperty, value); }
        }

        public bool AllowSelectDirection
        {
            get { return (bool)GetValue(AllowSelectDirectionDependencyProperty); }
            set { SetValue(AllowSelectDirectionDependencyProperty, value); }
        }

        public ElementDirectionSwitch()
        {
            InitializeComponent();
            ButtonHorizontal.Checked += ToggleButtonCheckChanged;
            ButtonHorizontal.Unchecked += ToggleButtonCheckChanged;
            ButtonVertical.Checked += ToggleButtonCheckChanged;
            ButtonVertical.Unchecked += ToggleButtonCheckChanged;
            ButtonAuto.Checked += ToggleButtonCheckChanged;
            ButtonAuto.Unchecked += ToggleButtonCheckChanged;
        }

        private static void SetIsAuto(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = (ElementDirectionSwitch)d;
            var val = (bool)e.NewValue;
            // Auto stays enabled even when this is false. SelectedValue is not changed here, so a
            // current Horizontal or Vertical value remains selected.
            ctrl.ButtonHorizontal.IsEnabled = val;
            ctrl.ButtonVertical.IsEnabled = val;
        }

        private void ToggleButtonCheckChanged(object sender, RoutedEventArgs e)
        {
            var clickedBtn = sender as ToggleButton;

            // Unchecked events return here, including the unchecks made by the loop below. If the
            // user clicks the already checked button, it becomes unchecked, no button stays
            // checked, and SelectedValue keeps its old value.
            if (clickedBtn?.IsChecked != true) return;

            // Each child is cast to ToggleButton, so a child of any other type would throw
            // InvalidCastException.
            foreach (ToggleButton element in PanelButtons.Children)
            {
                if (element == sender) continue;
                element.IsChecked = false;
            }

            // Auto is the fallback when neither direction button is checked. For example, checking
            // Vertical unchecks the other two buttons, so newValue becomes Vertical.
            TagRotationSetting newValue = TagRotationSetting.Auto;
            if (ButtonHorizontal.IsChecked == true) newValue = TagRotationSetting.Horizontal;
            if (ButtonVertical.IsChecked == true) newValue = TagRotationSetting.Vertical;

            SelectedValue = newValue;
        }
    }
}
