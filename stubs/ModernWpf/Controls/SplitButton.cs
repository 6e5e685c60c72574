// Stand-in for ModernWpf.Controls.SplitButton: a content control raising Click on a left click; its Flyout opens on a right click.
using System.Windows.Controls;
using System.Windows.Input;

namespace ModernWpf.Controls
{
    public class SplitButton : ContentControl
    {
        public event TypedEventHandler<SplitButton, SplitButtonClickEventArgs> Click;

        public MenuFlyout Flyout
        {
            get => ContextMenu as MenuFlyout;
            set => ContextMenu = value;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (IsEnabled)
                Click?.Invoke(this, new SplitButtonClickEventArgs());
        }
    }
}
