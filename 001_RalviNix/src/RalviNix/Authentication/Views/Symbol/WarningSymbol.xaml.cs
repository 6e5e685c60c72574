/*
 * Loads the warning symbol markup; MessagePanel.ShowMessage creates a new instance for every
 * Warning message shown.
 */
using System.Windows.Controls;

namespace RalviNix.Authentication.Views.Symbol
{
    /// <summary>
    /// WarningSymbol.xaml 的交互逻辑
    /// </summary>
    public partial class WarningSymbol : UserControl
    {
        public WarningSymbol()
        {
            InitializeComponent();
        }
    }
}
