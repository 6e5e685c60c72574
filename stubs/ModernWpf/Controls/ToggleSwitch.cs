// Stand-in for ModernWpf.Controls.ToggleSwitch: a toggle button whose IsOn (bindable) raises Toggled and shows OnContent/OffContent.
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ModernWpf.Controls
{
    /// <summary>
    /// Derives from ToggleButton here, so a click checks it; the ModernWpf ToggleSwitch derives
    /// from Control, not ToggleButton.
    /// </summary>
    public class ToggleSwitch : ToggleButton
    {
        public static readonly DependencyProperty IsOnProperty = DependencyProperty.Register(
            nameof(IsOn), typeof(bool), typeof(ToggleSwitch),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((ToggleSwitch)d).IsChecked = (bool)e.NewValue));

        private object _onContent;
        private object _offContent;

        public event RoutedEventHandler Toggled;

        public bool IsOn
        {
            get => (bool)GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }

        public object OnContent
        {
            get => _onContent;
            set { _onContent = value; if (IsOn) Content = value; }
        }

        public object OffContent
        {
            get => _offContent;
            set { _offContent = value; if (!IsOn) Content = value; }
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            IsOn = true;
            Content = OnContent;
            Toggled?.Invoke(this, new RoutedEventArgs());
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            IsOn = false;
            Content = OffContent;
            Toggled?.Invoke(this, new RoutedEventArgs());
        }
    }
}
