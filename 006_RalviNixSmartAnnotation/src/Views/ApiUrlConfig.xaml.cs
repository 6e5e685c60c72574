/*
 * Dialog for choosing an API endpoint. The constructor fills the URL, backend tag and async fields
 * from the default endpoint and lists the stored endpoints in the grid. Picking a grid row copies
 * that row's values into the fields. Save passes the field values to the endpoint service as a new
 * endpoint and closes with a true result, while Cancel closes with false and stores nothing.
 */
using System.Windows;
using System.Windows.Controls;
using RalviNix.SmartAnnotation.Services;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for ApiUrlConfig.xaml
    /// </summary>
    public partial class ApiUrlConfig
    {
        private EndPointConfigurationService _service;

        public ApiUrlConfig(ISanoConfigurationService configurationService)
        {
            InitializeComponent();
            // The endpoint service wraps the configuration service passed in, and each dialog gets
            // its own instance.
            _service = new EndPointConfigurationService(configurationService);

            var defaultEndPoint = _service.GetDefaultEndPoint();
            TextBoxUrl.Text = defaultEndPoint.Url;
            CheckBoxAsync.IsChecked = defaultEndPoint.Async;
            TextBoxDockerTag.Text = defaultEndPoint.BackendVersion;

            DataGridEndPoints.ItemsSource = _service.GetEndpoints();
        }

        private void ButtonSave_OnClick(object sender, RoutedEventArgs e)
        {
            // An indeterminate async check box is saved as false.
            _service.AddNewEndpoint(TextBoxUrl.Text, TextBoxDockerTag.Text, CheckBoxAsync.IsChecked.GetValueOrDefault());
            DialogResult = true;
            Close();
        }

        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void DataGrid_OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            var selection = DataGridEndPoints.SelectedItem;
            // If nothing is selected, or the selected row is not an endpoint model, the fields
            // keep their current values.
            if (selection == null) return;
            var model = selection as ApiEndPoint;
            if (model == null) return;
            TextBoxUrl.Text = model.Url;
            CheckBoxAsync.IsChecked = model.Async;
            TextBoxDockerTag.Text = model.BackendVersion;
        }
    }
}
