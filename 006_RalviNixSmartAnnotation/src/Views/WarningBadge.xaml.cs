/*
 * Warning badge whose tooltip text is set from code; each SetMessage call replaces the warning
 * shape's tooltip with a new one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RalviNix.SmartAnnotation.Views 
{
    /// <summary>
    /// Interaction logic for WarningBadge.xaml
    /// </summary>
    public partial class WarningBadge : UserControl
    {
        public WarningBadge()
        {
            InitializeComponent();
        }

        public void SetMessage(string errorTooltip)
        {
            WarningShape.ToolTip = new ToolTip { Content = errorTooltip };
        }
    }
}
