using System.Windows;
using System.Windows.Controls;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for InfoSymbol.xaml
    /// </summary>
    public partial class InfoSymbol : UserControl
    {
        public InfoSymbol()
        {
            InitializeComponent();
        }
    }
}
