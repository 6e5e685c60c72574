/*
 * Code-behind that only loads its XAML; the setting view model shows it when the action creates
 * tags and templates exist.
 */
using System.Windows.Controls;

namespace RalviNix.SmartAnnotation.Views.AnnotationSetting
{
    /// <summary>
    /// Interaction logic for TaggingActionSelectView.xaml
    /// </summary>
    public partial class TaggingActionSelectView : UserControl
    {
        public TaggingActionSelectView()
        {
            InitializeComponent();
        }
    }
}
