/*
 * Binds two text boxes in code to the minimum leader shoulder length and minimum leader elbow
 * length of the DataContext. The unit service supplies a converter and a validation rule for each
 * box. SetBindings has to run before UpdateSource has anything to push.
 */
using RalviNix.SmartAnnotation.Services;
using System.Windows.Controls;
using System.Windows.Data;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for LeaderSizeControl.xaml
    /// </summary>
    public partial class LeaderSizeControl : UserControl
    {
        public LeaderSizeControl()
        {
            InitializeComponent();
        }

        // Binding for xaml
        public void SetBindings(UnitConvertService unitConvertService)
        {
            // Min shoulder length binding
            var shoulderBinding = new Binding(nameof(ViewModels.SettingTemplateViewModel.MinLeaderShoulderLength))
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                Converter = unitConvertService.LengthValueConverter(),
                ValidationRules =
                {
                    unitConvertService.LengthValidationRule()
                }
            };
            // With LostFocus, typed text reaches the source only when the box loses focus, and
            // only if the validation rule accepts it.
            this.TextBoxMinShoulderLength.SetBinding(TextBox.TextProperty, shoulderBinding);

            // Min elbow length
            var elbowBinding = new Binding(nameof(ViewModels.SettingTemplateViewModel.MinLeaderElbowLength))
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                Converter = unitConvertService.LengthValueConverter(),
                ValidationRules =
                {
                    unitConvertService.LengthValidationRule()
                }
            };
            this.TextBoxMinElbowLength.SetBinding(TextBox.TextProperty, elbowBinding);
        }

        /// <summary>
        /// Pushes the current text of both boxes to the source without waiting for a focus change,
        /// for example before values are read or saved. If SetBindings has not been called, both
        /// expressions are null and nothing happens.
        /// </summary>
        public void UpdateSource()
        {
            var shoulderBindingExpress = TextBoxMinElbowLength.GetBindingExpression(TextBox.TextProperty);
            shoulderBindingExpress?.UpdateSource();

            var elbowBindingExpress = TextBoxMinShoulderLength.GetBindingExpression(TextBox.TextProperty);
            elbowBindingExpress?.UpdateSource();
        }
    }
}
