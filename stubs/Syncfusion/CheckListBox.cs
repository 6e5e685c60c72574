// Stand-in for Syncfusion.Windows.Tools.Controls.CheckListBox: a list box whose item containers are CheckListBoxItems.
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Tools.Controls
{
    public class CheckListBox : ListBox
    {
        protected override DependencyObject GetContainerForItemOverride() => new CheckListBoxItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is CheckListBoxItem;
    }
}
