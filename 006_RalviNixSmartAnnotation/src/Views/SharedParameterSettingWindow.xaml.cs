/*
 * A WPF window that maps fabrication service dimensions to shared parameters and pushes those
 * parameter values onto the document's elements. The constructor fills in any missing services
 * with defaults and builds the view model from the part service's shared parameters. On load, the
 * service groups come from the settings cache or, when nothing is cached, from a progress-tracked
 * export of the document. They then flow through a chain of cascading selections: group, then
 * service, then dimension. Adding, importing, removing and editing rows enable Apply, and saving
 * commits through the view model before running the element updater. A single `_progressHandler`
 * is shared by the export and update runs; each run disposes it and the next run creates a new
 * one.
 */
using RalviNix.SmartAnnotation.Exceptions;
using RalviNix.SmartAnnotation.Exceptions.SettingErrors;
using RalviNix.SmartAnnotation.Export;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Services;
using RalviNix.SmartAnnotation.ViewModels;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for SharedParameterSettingWindow.xaml
    /// </summary>
    public partial class SharedParameterSettingWindow : Window
    {

        private readonly Autodesk.Revit.UI.UIDocument _uiDocument;
        /// <summary>
        /// Not readonly because `LoadFabricationServicesFromDocument` and
        /// `UpdateParametersValueInModel` replace it with a new `ProgressbarWindow` whenever it is
        /// null or already disposed.
        /// </summary>
        private IActionProgressHandler _progressHandler;
        private readonly IFabricationPartService _partService;
        private readonly ISettingsStorage _settingsStorage;
        private readonly IMessageBoxService _messageBoxService;
        private readonly IIssueHandler _issueHandler;
        private readonly SharedParameterSettingViewModel _viewModel;

        public SharedParameterSettingWindow(UIDocument uiDocument, Autodesk.Revit.ApplicationServices.Application application, IIssueHandler issueHandler, IPluginSettingStorage pluginSetting = null, ISettingsStorage settingsStorage = null, IFabricationPartService partService = null, IActionProgressHandler progressHandler = null, IMessageBoxService messageBoxService = null)
        {
            InitializeComponent();

            _uiDocument = uiDocument;
            // Each optional dependency falls back to a concrete default built from the same
            // document, so callers only pass what they want to replace.
            _settingsStorage = settingsStorage ?? new SettingsStorage(uiDocument.Document);
            _progressHandler = progressHandler;
            _issueHandler = issueHandler;
            _messageBoxService = messageBoxService ?? new MessageBoxService();
            _partService = partService ?? new FabricationPartService(uiDocument.Document, application, issueHandler);

            var settings = pluginSetting ?? new PluginSettingStorage();

            // `GetSharedParameters` runs here, before the window is shown, so the starting grid
            // reflects the part service's state at construction time.
            _viewModel = new SharedParameterSettingViewModel(_partService.GetSharedParameters(), _partService, settings, issueHandler);
            DataContext = _viewModel;
            DataGridParameters.ItemsSource = _viewModel.ParametersCollection;
            // The initial state is set before the handlers are attached, so it does not fire
            // `CheckBoxRealtimeUpdate_OnChecked` and enable Apply on open. Checking and unchecking
            // both go to the same handler.
            CheckBoxRealtimeUpdate.IsChecked = _viewModel.AutoUpdateFabricationParameter;
            CheckBoxRealtimeUpdate.Checked += CheckBoxRealtimeUpdate_OnChecked;
            CheckBoxRealtimeUpdate.Unchecked += CheckBoxRealtimeUpdate_OnChecked;
        }

        private void ComboBoxGroups_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var group = ComboBoxGroups.SelectedItem as FabricationGroupModel;
            // A non-group selection, such as after an items reset, clears the service list with an
            // empty list instead of leaving the previous group's services visible.
            if (group == null)
            {
                ComboBoxService.ItemsSource = new List<FabricationServiceButtonModel>();
            }
            else
            {
                ComboBoxService.ItemsSource = group.Services;
                // Selecting the first service triggers `ComboBoxService_OnSelectionChanged`, which
                // fills the dimension list, so choosing a group cascades all the way down.
                ComboBoxService.SelectedIndex = 0;
            }
        }

        private void ComboBoxService_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var service = ComboBoxService.SelectedItem as FabricationServiceButtonModel;
            if (service == null)
            {
                // Clearing the dimensions keeps `TryAddSelectedDimension` from pairing a stale
                // dimension with a missing service.
                ListBoxDimensions.ItemsSource = new List<FabricationDimensionModel>();
            }
            else
            {
                ListBoxDimensions.ItemsSource = service.Dimensions;
            }
        }

        private void ShareParameterSettingWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                var services = _settingsStorage.GetCachedFabricationServices()?.ToList();

                // Only null means "no cache". A cached empty list is not null and is reused as-is,
                // so the document is exported again only through Refresh.
                if (services == null) // It should be run at least one time in startup
                {
                    services = LoadFabricationServicesFromDocument();
                    _settingsStorage.CacheFabricationServices(services);
                }

                // The view model gets the services before the group combo is bound, because
                // setting `SelectedIndex` starts the selection cascade immediately.
                _viewModel.InitializeServices(services);

                ComboBoxGroups.ItemsSource = services;
                ComboBoxGroups.SelectedIndex = 0;
                _viewModel.RefreshAvailableParameters();
                TextBoxParameterFilePath.Text = _viewModel.GetSharedParameterFilePath();
            }
            catch (Exception ex)
            {
                // Failures are reported and the window stays open with whatever was already bound.
                _issueHandler?.SendFeedbackToSupport(nameof(ShareParameterSettingWindow_OnLoaded), ex);
            }
        }

        private List<FabricationGroupModel> LoadFabricationServicesFromDocument()
        {
            IEnumerable<FabricationGroupModel> services = null;
            // The previous run disposed the handler in its `finally`, so a fresh progress window
            // is needed for each export.
            if (_progressHandler == null || _progressHandler.IsDisposed) _progressHandler = new ProgressbarWindow(_uiDocument.Application, false);

            var model = new FabricationServiceExporter(_uiDocument.Document);
            // The exporter's events drive the progress window: the step count and title are set
            // once at the start, then each step advances it by one.
            model.OnProgressStart += (int countSteps, string action) =>
            {
                _progressHandler.TotalStepCount = countSteps;
                _progressHandler.ActionTitle = action;
                _progressHandler.IsIndeterminate = false;
            };

            model.OnProgress += () =>
            {
                _progressHandler.IncrementProgress(1);
            };

            try
            {
                // The token comes from the progress window, so cancelling there stops the export.
                services = model.GetFabricationServices(_progressHandler.CancellationToken.Token);
            }
            catch (OperationCanceledException) { }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) { }
            catch (Exception ex)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(LoadFabricationServicesFromDocument), ex);
            }
            finally
            {
                // The handler is disposed whether the export succeeds, is cancelled or fails.
                _progressHandler.Dispose();
            }

            var result = services?.ToList();
            // Callers therefore always get a list. On first load, this empty list is what gets
            // cached after a cancelled or failed export.
            if (result == null) result = new List<FabricationGroupModel>();
            return result;
        }

        private void ButtonAddParameter_OnClick(object sender, RoutedEventArgs e)
        {
            TryAddSelectedDimension();
        }

        private void ListBoxDimensions_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TryAddSelectedDimension();
        }

        private void TryAddSelectedDimension()
        {
            try
            {
                var service = ComboBoxService.SelectedItem as FabricationServiceButtonModel;
                var dimension = ListBoxDimensions.SelectedItem as FabricationDimensionModel;
                if (service == null || dimension == null) return;

                // Builds the default name from the service title and dimension name. For example,
                // service "Duct" and dimension "Width" give "SNO_Duct_Width".
                string paramName = $"SNO_{service.Title}_{dimension.Name}";
                var newParameter = FabricationSharedParameterModel.Create(paramName, service.Title, dimension, service.Category);
                // Apply is enabled only when the view model reports that the parameter was
                // actually added.
                if (_viewModel.AddParameter(newParameter))
                    ButtonApply.IsEnabled = true;
            }
            catch (Exception ex)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(TryAddSelectedDimension), ex);
            }
        }

        private void ButtonRemoveParameter_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var selectedItems = DataGridParameters.SelectedItems
                                                .Cast<FabricationSharedParameterViewModel>()
                                                .ToList();
                if (selectedItems.Count == 0)
                    return;

                // Rows that are still pending in the add list are removed without asking. Only
                // rows that are already committed need confirmation. For example, with three rows
                // selected and two of them pending, the warning names only the third.
                var nonPendingItems = selectedItems.Where(p => !_viewModel.IsInAddList(p)).ToList();
                if (nonPendingItems.Any())
                {
                    // `Distinct` collapses rows that share a parameter name, so each name appears
                    // once in the warning.
                    var names = string.Join(", ", nonPendingItems.Select(p => p.ParameterName).Distinct());
                    var warningMessage = string.Format(Properties.Resources.DeleteSharedParameterMessage, names);
                    // Any answer other than true cancels the whole removal, pending rows included.
                    if (_messageBoxService.Show(warningMessage, Properties.Resources.DeleteSharedParameterCaption,
                            "Ok", ErrorLevel.Warning) != true) return;
                }

                bool isDeleted = _viewModel.RemoveParameters(selectedItems);
                // When the view model reports a deletion, element values are updated at once,
                // without waiting for Apply.
                if (isDeleted) UpdateParametersValueInModel();
            }
            catch (Exception ex)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(ButtonRemoveParameter_OnClick), ex);
            }
        }

        private void ButtonImportFromFile_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var openFileDialog = new OpenFileDialog
                {
                    Title = "Import Parameter Mappings",
                    Filter = "SANO mapping file (*.sano.json)|*.sano.json",
                    DefaultExt = ".sano.json"
                };
                if (openFileDialog.ShowDialog(this) != true) return;

                // The imported rows are sorted by service, then dimension, then name before they
                // are shown in the dialog.
                var imported = _viewModel.GetImportableParametersFromFile(openFileDialog.FileName)
                                         .OrderBy(p => p.Service)
                                         .ThenBy(p => p.Dimension)
                                         .ThenBy(p => p.ParameterName)
                                         .ToList();

                if (!imported.Any())
                {
                    _messageBoxService.Show("No parameters found in the selected file.", "Import from File", "Ok", ErrorLevel.Info);
                    return;
                }

                // The dialog receives the imported rows together with the view model's current
                // keys, lookups and unit types, and it returns the rows the user chose.
                var dialog = new ImportParameterView(imported,
                                                     _viewModel.GetExistingKeys(),
                                                     _viewModel.GetServiceCategoryLookup(),
                                                     _issueHandler,
                                                     _viewModel.GetParameterNameToDimensionMap(),
                                                     _viewModel.GetNonFabricationBoundParameterNames(),
                                                     _viewModel.GetSharedFileParameterUnitTypes(),
                                                     _viewModel.GetDimensionUnitTypes()) { Owner = this };
                // Closing the dialog without confirming imports nothing.
                if (dialog.ShowDialog() != true) return;

                _viewModel.AddImportedParameters(dialog.SelectedParameters);
                // Apply is enabled only if the user kept at least one imported row.
                if (dialog.SelectedParameters.Any())
                    ButtonApply.IsEnabled = true;
            }
            catch (Exception ex)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(ButtonImportFromFile_OnClick), ex);
            }
        }

        private void ButtonExportMappings_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Exports every row in the grid's collection, including rows added or imported but
                // not yet applied.
                var exportable = _viewModel.ParametersCollection.Select(vm => vm.Model).ToList();
                if (!exportable.Any())
                {
                    _messageBoxService.Show("No parameters to export.", "Export Mappings", "Ok", ErrorLevel.Info);
                    return;
                }

                var saveFileDialog = new SaveFileDialog
                {
                    Title = "Export Parameter Mappings",
                    Filter = "SANO mapping file (*.sano.json)|*.sano.json",
                    DefaultExt = ".sano.json",
                    FileName = "parameters.sano.json"
                };
                if (saveFileDialog.ShowDialog(this) != true) return;

                // Produces a JSON object keyed by parameter name, where each value is a list of
                // `{Service, Dimension, Category, UnitType}`. For example, two rows named "SNO_A"
                // for different services become one key with a two-element array.
                var grouped = exportable
                    .GroupBy(p => p.ParameterName)
                    .ToDictionary(
                        g => g.Key,
                        g => g.Select(p => new { p.Service, p.Dimension, p.Category, p.UnitType }).ToList());

                var json = JsonConvert.SerializeObject(grouped, Formatting.Indented);
                // An existing file at the chosen path is overwritten.
                System.IO.File.WriteAllText(saveFileDialog.FileName, json);
            }
            catch (Exception ex)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(ButtonExportMappings_OnClick), ex);
            }
        }

        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            // The window closes even when `SaveChanges` returns early or reports an exception.
            SaveChanges();
            Close();
        }

        private void ButtonApply_OnClick(object sender, RoutedEventArgs e)
        {
            SaveChanges();
            // Apply is disabled after the save attempt whether or not anything was committed.
            ButtonApply.IsEnabled = false;
        }

        private void ButtonUpdateParts_OnClick(object sender, RoutedEventArgs e)
        {
            UpdateParametersValueInModel();
        }

        private void SaveChanges()
        {
            try
            {
                // The realtime-update checkbox is read only at this point, so toggling it has no
                // effect until a save. The commit runs before any prompt.
                var (hasChanges, hasAnyChanges) = _viewModel.CommitChanges(CheckBoxRealtimeUpdate.IsChecked == true);

                if (hasChanges)
                {
                    // When `hasAnyChanges` is set, the user must confirm. Declining skips only the
                    // element update, because `CommitChanges` has already run.
                    if (hasAnyChanges)
                        if (_messageBoxService.Show(
                                Properties.Resources.UpdateSharedParametersMessage,
                                Properties.Resources.UpdateSharedParametersCaption,
                                "Ok", ErrorLevel.Info) != true)
                            return;

                    UpdateParametersValueInModel();
                }
            }
            catch (Exception ex)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(SaveChanges), ex);
            }
        }


        private void UpdateParametersValueInModel()
        {
            try
            {
                // The same shared progress handler is recreated here as in the export path.
                if (_progressHandler == null || _progressHandler.IsDisposed) _progressHandler = new ProgressbarWindow(_uiDocument.Application, false);

                var updater = new FabricationParameterUpdater(_uiDocument.Document, _partService, null);
                // Progress wiring mirrors `LoadFabricationServicesFromDocument`: the start event
                // sets the total and title, and each progress event adds one step.
                updater.OnProgressStart += (int countSteps, string action) =>
                {
                    _progressHandler.TotalStepCount = countSteps;
                    _progressHandler.ActionTitle = action;
                    _progressHandler.IsIndeterminate = false;
                };
                updater.OnProgress += () =>
                {
                    _progressHandler.IncrementProgress(1);
                };

                // Cancellation exceptions are not caught separately here, so they go to the
                // general catch below and are reported.
                updater.UpdateAllElementsParameters(_progressHandler.CancellationToken.Token);
            }
            catch (Exception ex)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(UpdateParametersValueInModel), ex);
            }
            finally
            {
                // The handler is disposed after every update attempt, so the next run creates a
                // new one.
                _progressHandler.Dispose();
            }
        }

        private void ButtonRefreshServices_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Refresh always re-exports from the document, bypassing the cache, and then
                // replaces the cache with the result, which may be empty.
                var services = LoadFabricationServicesFromDocument();

                _settingsStorage.CacheFabricationServices(services);
                // The parameters are reloaded before the services are handed back to the view
                // model, matching the order used on load.
                _viewModel.ReloadParameters();
                _viewModel.InitializeServices(services);

                ComboBoxGroups.ItemsSource = services;
                // Rebinding and selecting the first group restarts the group, service and
                // dimension cascade.
                ComboBoxGroups.SelectedIndex = 0;
                _viewModel.RefreshAvailableParameters();
            }
            catch (Exception ex)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(ButtonRefreshServices_OnClick), ex);
            }
        }

        private void ButtonBrowseParameterFiler_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var openFileDialog = new OpenFileDialog
                {
                    Filter = @"Shared Parameter File|*.txt"
                };
                if (openFileDialog.ShowDialog() != true) return;
                // This passes false, while the create handler below passes true with a new file
                // path. In both cases the text box and available parameters are refreshed
                // afterwards.
                _viewModel.SetSharedParameterFilePath(openFileDialog.FileName, false);
                TextBoxParameterFilePath.Text = openFileDialog.FileName;
                _viewModel.RefreshAvailableParameters();
            }
            catch (Exception ex)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(ButtonBrowseParameterFiler_OnClick), ex);
            }

        }

        private void ButtonCreateParameterFile_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var saveFileDialog = new SaveFileDialog
                {
                    Filter = @"Shared Parameter File|*.txt"
                };
                if (saveFileDialog.ShowDialog() != true) return;
                // The chosen path goes to the view model with true, unlike the browse handler, and
                // the same refresh follows.
                _viewModel.SetSharedParameterFilePath(saveFileDialog.FileName, true);
                TextBoxParameterFilePath.Text = saveFileDialog.FileName;
                _viewModel.RefreshAvailableParameters();
            }
            catch (Exception ex)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(ButtonCreateParameterFile_OnClick), ex);
            }
        }

        private void CheckBoxRealtimeUpdate_OnChecked(object sender, RoutedEventArgs e)
        {
            // Both checking and unchecking enable Apply, because the value is only read in
            // `SaveChanges`.
            ButtonApply.IsEnabled = true;
        }

        private void DataGridParameters_OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Cancelled edits are ignored; only committed cell edits mark the row dirty.
            if (e.EditAction != DataGridEditAction.Commit) return;
            if (!(e.Row.Item is FabricationSharedParameterViewModel row)) return;

            // The row is flagged through the view model so the next commit sees the edit, and
            // Apply is enabled to allow it.
            _viewModel.MarkExistingParamsDirty(row);
            ButtonApply.IsEnabled = true;
        }

        private void DataGridParameters_OnKeyDown(object sender, KeyEventArgs e)
        {
            // The remove handler is reused with null event arguments, which it does not read, so
            // Delete acts on the current grid selection.
            if (e.Key == Key.Delete) ButtonRemoveParameter_OnClick(sender, null);
        }

        // Handles the "<Default>" item in the Parameter column combobox: it resets ParameterName to the
        // default name built from service and dimension. Otherwise, when the selection changed from a previous
        // item, flag the row dirty and enable Apply.
        private void ComboBoxParameter_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (sender is System.Windows.Controls.ComboBox cb && (cb.SelectedItem as ParameterFileEntry)?.Name == "<Default>")
                {
                    var row = (cb as FrameworkElement)?.DataContext as FabricationSharedParameterViewModel;
                    if (row != null)
                    {
                        string defaultName = "SNO_" + row.Service + "_" + row.Dimension;
                        // The rename is deferred to the dispatcher so it runs after the combo box
                        // finishes its own selection change. Because it runs outside the
                        // surrounding try, it needs its own catch.
                        Dispatcher.BeginInvoke((Action)(() =>
                        {
                            try
                            {
                                row.ParameterName = defaultName;
                                // The row edit is committed and editing mode is left, so the new
                                // default name is written back to the row rather than staying in
                                // the editor.
                                DataGridParameters.CommitEdit(DataGridEditingUnit.Row, exitEditingMode: true);
                                ButtonApply.IsEnabled = true;
                            }
                            catch (Exception ex)
                            {
                                _issueHandler?.SendFeedbackToSupport(nameof(ComboBoxParameter_OnSelectionChanged), ex);
                            }
                        }));
                    }
                    // The default path returns here, so it never reaches the dirty-marking branch
                    // below. Apply is enabled inside the deferred call instead.
                    return;
                }

                // This is "for identifing a direct user action"
                if (e.RemovedItems.Count > 0)
                {
                    // If the combo box has no parameter row as its data context, nothing is
                    // flagged, but Apply is still enabled.
                    var row = (sender as System.Windows.Controls.ComboBox)?.DataContext as FabricationSharedParameterViewModel;
                    if (row != null) _viewModel.MarkExistingParamsDirty(row);
                    ButtonApply.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(ComboBoxParameter_OnSelectionChanged), ex);
            }
        }
    }
}
