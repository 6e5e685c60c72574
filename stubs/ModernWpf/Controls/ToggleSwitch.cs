// Stand-in for ModernWpf.Controls.ToggleSwitch: a toggle button whose IsOn raises Toggled and shows OnContent/OffContent.
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ModernWpf.Controls
{
    public class ToggleSwitch : ToggleButton
    {
        private object _onContent;
        private object _offContent;

        public event RoutedEventHandler Toggled;

        public bool IsOn
        {
            get => IsChecked == true;
            set => IsChecked = value;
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
            Content = OnContent;
            Toggled?.Invoke(this, new RoutedEventArgs());
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            Content = OffContent;
            Toggled?.Invoke(this, new RoutedEventArgs());
        }
    }
}
