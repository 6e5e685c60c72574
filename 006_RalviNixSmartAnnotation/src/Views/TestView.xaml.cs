using System.Windows.Controls;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for TestView.xaml
    /// </summary>
    public partial class TestView : UserControl
    {
        /// <summary>
        /// Empty placeholder control; the constructor only loads its markup.
        /// </summary>
        public TestView()
        {
            InitializeComponent();
        }
    }
}
