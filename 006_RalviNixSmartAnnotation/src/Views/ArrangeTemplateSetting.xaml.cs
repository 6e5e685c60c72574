/*
 * Lets the user choose, preview, clear and save an arrange template index for the current Revit
 * document. The constructor reads the stored index from project settings through
 * TagSettingsTempFolderStorage, and the Loaded handler draws its preview. The user changes the
 * index through the TemplateCatalog dialog or the remove button. The index is written back only
 * when Apply is clicked. Every handler reads or writes the nullable _selectedTemplateId, and Apply
 * is enabled after each change and disabled again after saving.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using Visibility = System.Windows.Visibility;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Properties;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for ArrangeTemplateSetting.xaml
    /// </summary>
    public partial class ArrangeTemplateSetting
    {
        /// <summary>
        /// Null means no template is chosen; otherwise it is an index into
        /// Properties.Resources.ArrangeTemplates, used both for the preview and for the saved
        /// setting.
        /// </summary>
        private int? _selectedTemplateId;
        private readonly TagSettingsTempFolderStorage _tagSettingsManager;
        private readonly Document _document;

        /// <summary>
        /// The constructor of <see cref="ArrangeTemplateSetting"/>.
        /// </summary>
        /// <param name="document">The current Revit document.</param>
        public ArrangeTemplateSetting(Document document)
        {
            InitializeComponent();
            _document = document;
            _tagSettingsManager = new TagSettingsTempFolderStorage(document);
            // The null-conditional leaves the field null when no project settings are stored yet,
            // so Loaded shows no preview.
            _selectedTemplateId = _tagSettingsManager.GetProjectSettings()?.ArrangeTemplateId;
        }

        private void OnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnSelectArrangeTemplate_Click(object sender, RoutedEventArgs e)
        {
            var catalog = new TemplateCatalog();
            bool? dialogResult = catalog.ShowDialog();
            // Only an explicit false result stops here; a true or null result applies the
            // catalog's SelectedTemplateId.
            if (dialogResult.HasValue && !dialogResult.Value) return;
            UpdateArrangeTemplate(catalog.SelectedTemplateId);
        }

        /// <summary>
        /// The index must be valid for ArrangeTemplates, since it is used directly with the indexer
        /// below.
        /// </summary>
        private void UpdateArrangeTemplate(int index)
        {
            _selectedTemplateId = index;
            imgTemplate.Visibility = Visibility.Visible;

            using (var imageMemStream = new MemoryStream())
            {
                var img = Properties.Resources.ArrangeTemplates[index].Image;
                // The System.Drawing image is written as BMP bytes so that a WPF BitmapImage can
                // decode it from a stream.
                img.Save(imageMemStream, ImageFormat.Bmp);
                // Rewinds after writing; without this the decoder would start reading at the end
                // of the stream.
                imageMemStream.Seek(0, SeekOrigin.Begin);
                BitmapImage imageSource = new BitmapImage();
                imageSource.BeginInit();
                // OnLoad makes EndInit read all bytes at once, which is needed because the using
                // block disposes the stream right after.
                imageSource.CacheOption = BitmapCacheOption.OnLoad;
                imageSource.StreamSource = imageMemStream;
                imageSource.EndInit();
                imgTemplate.Source = imageSource;
            }
            btnRemoveArrangeTemplate.IsEnabled = true;
            btnApply.IsEnabled = true;
        }

        private void OnRemoveArrangeTemplate_Click(object sender, RoutedEventArgs e)
        {
            imgTemplate.Visibility = Visibility.Collapsed;
            imgTemplate.Source = null;
            btnRemoveArrangeTemplate.IsEnabled = false;
            _selectedTemplateId = null;
            // Clearing counts as a change, so Apply will then save a null id.
            btnApply.IsEnabled = true;
        }

        private void OnApply_Click(object sender, RoutedEventArgs e)
        {
            SaveSetting();
            // The confirmation appears only when a template is saved; saving a cleared choice
            // shows nothing.
            if (_selectedTemplateId != null)
            {
                MessageBox.Show(Properties.Strings.ArrangeTemplateSetting_OnApply_SelectTemplate, Properties.Strings.ArrangeTemplateSetting_OnApply_SelectTemplateTitle);
            }
            btnApply.IsEnabled = false;
        }

        private void SaveSetting()
        {
            // Stored settings are reused so their other fields are written back unchanged; a fresh
            // ProjectSettings is used when none exist.
            var projectSetting = _tagSettingsManager.GetProjectSettings() ?? new RevitJsonModels.ProjectSettings();
            projectSetting.ArrangeTemplateId = _selectedTemplateId;
            _tagSettingsManager.SetProjectSettings(projectSetting);
        }

        private void ArrangeTemplateSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Only a stored id triggers a preview; with none, the window is left as it is.
            if (_selectedTemplateId != null)
                UpdateArrangeTemplate(_selectedTemplateId.Value);
        }
    }
}
