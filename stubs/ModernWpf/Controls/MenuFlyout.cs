// Stand-in for ModernWpf.Controls.MenuFlyout: a menu of MenuItems, shown as a context menu.
using System.Windows.Controls;

namespace ModernWpf.Controls
{
    public class MenuFlyout : ContextMenu
    {
    }
}
