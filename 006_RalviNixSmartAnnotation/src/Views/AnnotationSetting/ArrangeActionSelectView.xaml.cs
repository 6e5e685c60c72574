/*
 * Code-behind that only loads its XAML; the setting view model shows it when the chosen action
 * arranges existing annotations.
 */
using System.Windows.Controls;

namespace RalviNix.SmartAnnotation.Views.AnnotationSetting
{
    /// <summary>
    /// Interaction logic for ArrangeActionSelectView.xaml
    /// </summary>
    public partial class ArrangeActionSelectView : UserControl
    {
        public ArrangeActionSelectView()
        {
            InitializeComponent();
        }
    }
}
