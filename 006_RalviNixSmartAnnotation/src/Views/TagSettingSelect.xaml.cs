/*
 * Lets the user pick which saved settings template becomes the default for the given Revit
 * document. The constructor builds the template repository and temp folder storage from the
 * document, then fills the combo box from the repository. Confirming stores the chosen name as
 * default, then re-reads it and returns true only if it holds tag settings or a spot elevation
 * value. The links open other settings windows modally, and most refresh the template list once
 * they close.
 */
using System.Linq;
using System.Windows;
using Visibility = System.Windows.Visibility;
using System.Windows.Navigation;
using RalviNix.SmartAnnotation.Controls;
using SettingsTemplate = RalviNix.SmartAnnotation.Repositories.SettingsTemplateRepository;
using RalviNix.SmartAnnotation.Managers;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for TagSettingSelect.xaml
    /// </summary>
    public partial class TagSettingSelect : Window
    {
        private readonly SettingsTemplate settingsTemplate;
        private readonly TagSettingsTempFolderStorage tagSettingsTempFolderStorage;
        private readonly Document rvtDoc;
        public TagSettingSelect(Document document)
        {
            rvtDoc = document;
            settingsTemplate = new SettingsTemplate(rvtDoc);
            tagSettingsTempFolderStorage = new TagSettingsTempFolderStorage(rvtDoc);
            InitializeComponent();
            UpdateTemplateDetails();
            GetCachedTemplates();
        }

        private void UpdateTemplateDetails()
        {
            var templateNames = settingsTemplate.GetSettingTemplates();
            // An empty template list shows the empty group, hides the parts group and disables
            // loading.
            grpEmpty.Visibility = !templateNames.Any() ? Visibility.Visible : Visibility.Collapsed;
            grpParts.Visibility = templateNames.Any() ? Visibility.Visible : Visibility.Collapsed;
            btnLoad.IsEnabled = templateNames.Any();
            cmbTemplate.ItemsSource = templateNames;
            // Preselects the template flagged as default; without one, the first entry is chosen.
            var defaultTemplate = templateNames.FirstOrDefault(x => x.IsDefault);
            if (defaultTemplate == null) cmbTemplate.SelectedIndex = 0;
            else cmbTemplate.Text = defaultTemplate.Name;
        }

        private void GetCachedTemplates()
        {
        }

        private void lnkCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a modal window closes it, so cancel hands false back to the
            // caller.
            DialogResult = false;
        }


        private void BtnReload_OnClick(object sender, RoutedEventArgs e)
        {
            var selectedTemplate = cmbTemplate.Text;
            // The selection is stored before validation, so validation reads the just-saved
            // default rather than the combo box text.
            settingsTemplate.SetDefaultSettingTemplate(selectedTemplate);
            DialogResult = ValidateDefaultTemplate();
        }

        private bool ValidateDefaultTemplate()
        {
            var defaultTemplate = new SettingsTemplate(rvtDoc).GetDefaultSettingTemplate();
            // A template counts as empty only when it has no tag settings and its spot elevation
            // model holds no value; then an error is shown and the dialog closes with false.
            if (!defaultTemplate.TagSettings.Any()&&!defaultTemplate.SpotElevationSettingModel.ContainsValue)
            {
                TaskDialog.Show(Properties.Resources.TagAllHeader, Properties.Resources.TagSettingsErrorPrompt);
                return false;
            }
            return true;
        }

        private void LinkSetting_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            new ArrangeTemplateSetting(rvtDoc).ShowDialog();
            GetCachedTemplates();
        }

        private void LnkSetting_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            new TagsSettingUI(rvtDoc, null).ShowDialog();
            // Reloads after the modal settings window closes so new or renamed templates appear in
            // the combo box.
            UpdateTemplateDetails();
        }

        private void LnkGenerate_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            var tagsSettingUI = new TagsSettingUI(rvtDoc, null);
            // Runs the generate handler before the window is shown, passing this window as sender
            // and no event arguments.
            tagsSettingUI.BtnGenerate_OnClick(this, null);
            tagsSettingUI.ShowDialog();
            UpdateTemplateDetails();
        }
    }
}
