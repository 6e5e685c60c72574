/*
 * Code-behind that only loads its XAML; the setting view model shows it when no template matches
 * the action.
 */
using System.Windows.Controls;

namespace RalviNix.SmartAnnotation.Views.AnnotationSetting
{
    /// <summary>
    /// Interaction logic for CreateSettingTemplateView.xaml
    /// </summary>
    public partial class CreateSettingTemplateView : UserControl
    {
        public CreateSettingTemplateView()
        {
            InitializeComponent();
        }
    }
}
