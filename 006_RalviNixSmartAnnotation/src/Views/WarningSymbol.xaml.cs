/*
 * Warning symbol whose look comes entirely from its XAML; the code only loads it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RalviNix.SmartAnnotation.Views 
{
    /// <summary>
    /// Interaction logic for WarningSymbol.xaml
    /// </summary>
    public partial class WarningSymbol : UserControl
    {
        public WarningSymbol()
        {
            InitializeComponent();
        }
    }
}
