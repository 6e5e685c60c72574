/*
 * Loads the error symbol markup; MessagePanel.ShowMessage creates a new instance for every Error
 * message.
 */
using System.Windows.Controls;

namespace RalviNix.Authentication.Views.Symbol
{
    /// <summary>
    /// ErrorSymbol.xaml 的交互逻辑
    /// </summary>
    public partial class ErrorSymbol : UserControl
    {
        public ErrorSymbol()
        {
            InitializeComponent();
        }
    }
}
