/*
 * Loads the info symbol markup; MessagePanel.ShowMessage creates a new instance for every Info
 * message.
 */
using System.Windows.Controls;

namespace RalviNix.Authentication.Views.Symbol
{
    /// <summary>
    /// InfoSymbol.xaml 的交互逻辑
    /// </summary>
    public partial class InfoSymbol : UserControl
    {
        public InfoSymbol()
        {
            InitializeComponent();
        }
    }
}
