/*
 * Lists Revit views in a grid, lets the user pick views and an arrange action, and sends each
 * picked view to the SmartAnnotation cloud service. Work in Revit (element selection, graph build,
 * request file generation) runs synchronously on the UI thread. Its result is a
 * SmartArrangerManager plus a queue item, stored in static dictionaries keyed by ViewId, so they
 * outlive any single window. One static background task polls every five seconds. It submits
 * queued items and checks server status, then raises a static event that open windows marshal to
 * their grid, or shows a balloon when no window listens. Applying a ready result regenerates tags,
 * deletes the hatch and removes the view's entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Visibility = System.Windows.Visibility;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;
using Syncfusion.Windows.Tools.Controls;
using ComboBox = System.Windows.Controls.ComboBox;

namespace RalviNix.SmartAnnotation.Views;

/// <summary>
/// Interaction logic for ViewSelectWindow.xaml
/// </summary>
public partial class ViewSelectWindow : Window
{
    private readonly UIDocument _uiDoc;
    private readonly Document _document;
    /// <summary>
    /// Row objects are shared with the filtered lists built by ApplyViewFilter, so status changes
    /// show in either list.
    /// </summary>
    private readonly BindingList<RevitViewModel> _viewModelList;
    private List<ViewTypeModel> _viewType;
    private readonly ProgressTracker _progressTracker;

    /// <summary>
    /// Shared by the UI thread and the polling task and keyed by ViewId; adds and removes take
    /// QueueLock.
    /// </summary>
    private static Dictionary<int, ProcessQueueItemModel> _processQueue;
    /// <summary>
    /// A key here marks a view as having a job; GetViewModelListStatus and Button_Apply_OnClick
    /// test for it before touching _processQueue.
    /// </summary>
    private static Dictionary<int, SmartArrangerManager> _smartArrangerContainer;
    /// <summary>
    /// Seconds a server job may run after submission before it is marked Failed.
    /// </summary>
    private static int _processTimeout;
    private static readonly object QueueLock = new();

    private delegate void NewResultReceivedHandler(ProcessQueueItemModel result);

    /// <summary>
    /// Raised on the polling thread; each window subscribes in its constructor and unsubscribes in
    /// Window_Closing.
    /// </summary>
    private static event NewResultReceivedHandler NewResultReceived;

    private static Task _serverPullingTask;

    /// <summary>
    /// Runs once, before the first window is built, so queue contents persist across windows opened
    /// later.
    /// </summary>
    static ViewSelectWindow()
    {
        Initialize();
    }

    /// <summary>
    /// GetViewModelListStatus runs before binding, so a reopened window shows the current state of
    /// jobs queued earlier.
    /// </summary>
    public ViewSelectWindow(UIDocument uiDocument, List<RevitViewModel> viewModelList)
    {
        InitializeComponent();

        _uiDoc = uiDocument;
        _document = _uiDoc.Document;
        _viewModelList = new BindingList<RevitViewModel>(viewModelList);
        _progressTracker = new ProgressTracker();
        _progressTracker.OnProgressChangedEvent += UpdateProgressBar;

        NewResultReceived += ViewSelectWindow_NewResultReceived;

        ManageApplyAllButtonStatus();
        GetViewModelListStatus();
        SubscribeToViewListChanges();
        AssignDataSourceToGrid();
        GetViewType();
    }

    private void ViewSelectWindow_NewResultReceived(ProcessQueueItemModel result)
    {
        // The polling thread blocks here until the UI thread has refreshed the grid.
        Dispatcher?.Invoke(UpdateViewList);
    }

    private void UpdateViewList()
    {
        GetViewModelListStatus();
        dgViewsList.Items.Refresh();
    }

    private void UpdateProgressBar(int value, string text)
    {
        pbWindow.Value = value;
        tbProgressbar.Text = text;
        
        if (pbWindow.Visibility == Visibility.Hidden)
        {
            pbWindow.Visibility = Visibility.Visible;
            tbProgressbar.Visibility = Visibility.Visible;
        }

        // Pumps pending messages so the bar repaints while long synchronous Revit work holds the
        // UI thread.
        System.Windows.Forms.Application.DoEvents();
    }

    private void ResetProgressBar()
    {
        pbWindow.Value = 0;
        tbProgressbar.Text = string.Empty;
    }

    private void SubscribeToViewListChanges()
    {
        _viewModelList.ListChanged += _viewModelList_ListChanged;
    }

    private void AssignDataSourceToGrid()
    {
        dgViewsList.ItemsSource = _viewModelList;
    }

    /// <summary>
    /// Validates the data of every view model in the list
    /// </summary>
    private void ManageApplyAllButtonStatus()
    {
        foreach (var viewModel in _viewModelList)
        {
            viewModel.IsValid();
        }
    }

    private void _viewModelList_ListChanged(object sender, ListChangedEventArgs e)
    {
        // Only NotStarted rows enable the button, though GetSelectedViewModels also accepts
        // selected Warning rows.
        btnApplyAll.IsEnabled = _viewModelList.Any(model => model.Selected && model.Status == ViewModelStatus.NotStarted);
    }

    private void GetViewType()
    {
        _viewType = new List<ViewTypeModel>();

        // One entry per ViewType enum value, so the filter offers every value whether or not a
        // listed view uses it.
        foreach (ViewType viewType in Enum.GetValues(typeof(ViewType)))
        {
            _viewType.Add(new ViewTypeModel(viewType));
        }

        cmbViewTypeFilter.ItemsSource = _viewType;
    }

    private void Button_Close_OnClick(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }


    private void DgViewsList_LoadingRow(object sender, DataGridRowEventArgs e)
    {
        if (e.Row.Item is not RevitViewModel viewModel) return;

        // NotStarted has no case, so such a row keeps whatever background and enabled state it
        // already has.
        switch (viewModel.Status)
        {
            case ViewModelStatus.Processing:
                e.Row.Background = Brushes.LightSkyBlue;
                e.Row.IsEnabled = false;
                break;
            case ViewModelStatus.Queued:
                e.Row.Background = Brushes.LightYellow;
                e.Row.IsEnabled = true;
                break;
            case ViewModelStatus.ProcessingOnServer:
                e.Row.Background = Brushes.LightSkyBlue;
                e.Row.IsEnabled = true;
                break;
            case ViewModelStatus.ReadyToApply:
                e.Row.Background = Brushes.LightGreen;
                e.Row.IsEnabled = true;
                break;
            case ViewModelStatus.Failed:
                e.Row.Background = Brushes.Salmon;
                e.Row.IsEnabled = true;
                break;
            case ViewModelStatus.Error:
                e.Row.Background = Brushes.Salmon;
                e.Row.IsEnabled = false;
                break;
            case ViewModelStatus.Warning:
                e.Row.Background = Brushes.Yellow;
                e.Row.IsEnabled = true;
                break;
        }
    }

    private void Button_ApplyAll_OnClick(object sender, RoutedEventArgs e)
    {
        // Starts the poller first so items queued below are picked up on its next pass.
        InitializeBackgroundServerPullingTask();

        var views = GetSelectedViewModels();

        foreach (var revitViewModel in views)
        {
            SubmitNewRequestForView(revitViewModel);
        }

        dgViewsList.Items.Refresh();
        btnApplyAll.IsEnabled = false;
    }

    private List<RevitViewModel> GetSelectedViewModels()
    {
        // Check if all selected views contain valid data
        var selectedViewModels = _viewModelList.Where(m => m.Selected && (m.Status == ViewModelStatus.NotStarted || m.Status == ViewModelStatus.Warning))
            .ToList();
        var isDataValid = true;

        foreach (var revitViewModel in selectedViewModels)
        {
            // The &= form still calls IsValid on every model instead of stopping at the first
            // failure.
            isDataValid &= revitViewModel.IsValid();
        }

        dgViewsList.Items.Refresh();

        // All or nothing: with three selected views and one invalid, no view is returned and
        // nothing is submitted.
        return isDataValid ? selectedViewModels : new List<RevitViewModel>();
    }

    /// <summary>
    /// The order matters. The view must be active and its elements selected before RunSmartArranger
    /// builds the graph from the document. Any exception leaves the view Failed and, if thrown
    /// before queuing, unqueued.
    /// </summary>
    private void SubmitNewRequestForView(RevitViewModel revitViewModel)
    {
        try
        {
            ActivateRevitView(revitViewModel);
            SelectMechanicalElementsOfView(revitViewModel);

            var smartArrangerManager = RunSmartArranger(revitViewModel);

            ManageRequestSubmissionToSmartAnnotationCloudServices(revitViewModel, smartArrangerManager);

            ResetProgressBar();
        }
        catch (OperationCanceledException ex)
        {
            revitViewModel.Status = ViewModelStatus.Failed;
            revitViewModel.Message = ex.Message;
        }
        catch (Exception ex)
        {
            revitViewModel.Status = ViewModelStatus.Failed;
            revitViewModel.Message = ex.Message;
            Serilog.Log.Error(ex, "Unknown error while tagging:  {title}", revitViewModel.Title);
        }
    }

    private void InitializeBackgroundServerPullingTask()
    {
        // ServerPullingProcess never returns, so the task is only restarted once it has faulted.
        if (_serverPullingTask == null || _serverPullingTask.Status == TaskStatus.Faulted)
                _serverPullingTask = Task.Factory.StartNew(ServerPullingProcess);
    }

    /// <summary>
    /// Queues the request of this view model, so that the background process submits it to the cloud services
    /// </summary>
    /// <param name="revitViewModel"></param>
    /// <param name="smartArrangerManager"></param>
    private void ManageRequestSubmissionToSmartAnnotationCloudServices(RevitViewModel revitViewModel, SmartArrangerManager smartArrangerManager)
    {
        revitViewModel.Status = ViewModelStatus.Queued;
        // The manager is stored before the queue item, so the poller never finds a queued item
        // without its manager. Dictionary.Add throws on a ViewId already present; the caller then
        // marks the view Failed.
        lock (QueueLock) _smartArrangerContainer.Add(revitViewModel.ViewId, smartArrangerManager);
        var smartAnnotationResult = new ProcessQueueItemModel
        {
            ViewId = revitViewModel.ViewId,
            Status = revitViewModel.Status,
            ViewTitle = revitViewModel.Title
        };
        lock (QueueLock) _processQueue.Add(revitViewModel.ViewId, smartAnnotationResult);
    }

    private SmartArrangerManager RunSmartArranger(RevitViewModel revitViewModel)
    {
        revitViewModel.Status = ViewModelStatus.Processing;


        using var graph = new Graph(_document, _uiDoc, _progressTracker);

        graph.Run();

        // The arranger receives the selected elements joined with the graph's new and old tags.
        var connectedTag = graph.SelectedElements;

        connectedTag.UnionWith(graph.NewTags);
        connectedTag.UnionWith(graph.OldTags);

        var idToIgnore = new HashSet<ElementId>();
        
        // For ArrangeOnlyNewTags the old tags are passed as ids to ignore; every other action
        // ignores nothing.
        if (revitViewModel.Action == ArrangerAction.ArrangeOnlyNewTags)
            idToIgnore = graph.OldTags;

        UpdateProgressBar(100, Properties.Resources.GenerateRequestFilesProgressBarMessage);
        SmartArrangerManager smartArrangerManager = new (_document, _uiDoc.Application, _progressTracker);
        smartArrangerManager.GenerateDfxAndJsonFile(connectedTag, idToIgnore);

        return smartArrangerManager;
    }

    private void ActivateRevitView(RevitViewModel revitViewModel)
    {
        _uiDoc.ActiveView = revitViewModel.View;
    }

    private void SelectMechanicalElementsOfView(RevitViewModel viewModel)
    {
        var selectedElements = Repositories.ElementTypeRepository.GetElementsCategories();

        var multiCategoryFilter = new ElementMulticategoryFilter(selectedElements);

        // Collects element instances, not types, owned by this view whose category is in the
        // repository's list, then makes them the Revit selection.
        var collectedItemIds = new FilteredElementCollector(_document, viewModel.View.Id)
            .WherePasses(multiCategoryFilter).WhereElementIsNotElementType().Select(element => element.Id).ToList();

        _uiDoc.Selection.SetElementIds(collectedItemIds);
    }

    private void CbTitleFilter_KeyUp(object sender, KeyEventArgs e)
    {
        ApplyViewFilter();
        txtTitlesFilter.Focus();
    }

    private void ApplyViewFilter()
    {
        var result = _viewModelList.AsQueryable();

        if (!string.IsNullOrEmpty(txtTitlesFilter.Text))
            result = result.Where(model => model.Title.ToLower().Contains(txtTitlesFilter.Text.ToLower()));

        var viewTypeFilter = cmbViewTypeFilter.SelectedItems.Cast<ViewTypeModel>().Select(o => o.ViewType).ToList();

        // An empty type selection means every view type passes.
        if (viewTypeFilter.Any())
            result = result.Where(model => viewTypeFilter.Contains(model.ViewType));

        // The grid gets a new list of matches, while _viewModelList still holds every view.
        dgViewsList.ItemsSource = new BindingList<RevitViewModel>(result.ToList());
    }

    private void Button_Apply_OnClick(object sender, RoutedEventArgs e)
    {
        // Only rows whose status is ReadyToApply can be applied.
        if (sender is not Button {DataContext: RevitViewModel {Status: ViewModelStatus.ReadyToApply} viewModel})
            return;

        var viewId = viewModel.ViewId;

        if (!_smartArrangerContainer.TryGetValue(viewId, out _)) return;

        ActivateRevitView(viewModel);
        // RegulateHeader and DeleteHatch read the queue entries, so they must run before
        // MarkViewModelAsProcessed removes them.
        RegulateHeader(viewModel);
        DeleteHatch(viewModel);
        MarkViewModelAsProcessed(viewModel);

        TaskDialog.Show(Properties.Resources.TagAllHeader, Properties.Resources.TagAllSuccessPrompt);

        dgViewsList.Items.Refresh();
    }

    private void DeleteHatch(RevitViewModel viewModel)
    {
        var viewId = viewModel.ViewId;
        // The hatch id comes from the queue item; when it is null there is nothing to delete.
        var hatchToDelete = _processQueue[viewId].HatchId;

        if (hatchToDelete == null) return;

        // The delete runs in its own transaction, separate from the tag regeneration.
        using var transaction = new Transaction(_document);

        transaction.Start("Remove SmartAnnotation Anchors");

        _document.Delete(hatchToDelete);

        transaction.Commit();
    }

    private void RegulateHeader(RevitViewModel viewModel)
    {
        var viewId = viewModel.ViewId;
        var processResult = _processQueue[viewId].ProcessResult;

        var manager = _smartArrangerContainer[viewId];
        manager.RegeneratingAnnotationTags(processResult);
    }

    private void MarkViewModelAsProcessed(RevitViewModel viewModel)
    {
        var viewId = viewModel.ViewId;
        // Resetting to NotStarted lets the view be selected and submitted again.
        viewModel.Status = ViewModelStatus.NotStarted;
        viewModel.Message = string.Empty;

        // Generated files are deleted while the manager is still reachable, before it is removed
        // from the container.
        if (_smartArrangerContainer.TryGetValue(viewId, out var manager))
            manager.DeleteGeneratedFiles();
       
        lock (QueueLock)
        {
            _smartArrangerContainer.Remove(viewId);
            _processQueue.Remove(viewId);
        }

        dgViewsList.Items.Refresh();
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        // After the last window unsubscribes, the poller reports finished jobs as balloons
        // instead.
        NewResultReceived -= ViewSelectWindow_NewResultReceived;
    }

    private void Button_CancelProcess_OnCick(object sender, RoutedEventArgs e)
    {
        if (sender is not Button {DataContext: RevitViewModel viewModel}) return;

        // A ProcessingOnServer job is cancelled on the server first; all three cases then drop the
        // view's queue entries.
        switch (viewModel.Status)
        {
            // Only Queued, ProcessingOnServer and Failed jobs can be cancelled; other states are ignored.
            case ViewModelStatus.Failed:
            case ViewModelStatus.Queued:  
                MarkViewModelAsProcessed(viewModel);
                break;
            case ViewModelStatus.ProcessingOnServer:
                CancelCloudServiceProcess(viewModel);
                MarkViewModelAsProcessed(viewModel);
                break;
        }
    }

    private void CancelCloudServiceProcess(RevitViewModel viewModel)
    {
        var viewId = viewModel.ViewId;
        var processId = _processQueue[viewId].ProcessRequestId;
        var manager = _smartArrangerContainer[viewId];

        manager.CancelProcess(processId);
    }

    /// <summary>
    /// Search in the queue for any submitted request 
    /// </summary>
    private static void ServerPullingProcess()
    {
        // Each pass handles one item. If a job is ProcessingOnServer, only that job is polled and
        // nothing new is submitted, so at most one job runs on the server at a time. Failed and
        // ReadyToApply items stay in the queue and are skipped.
        while (true)
        {

            KeyValuePair<int, ProcessQueueItemModel> item;
            lock (QueueLock)
                item = _processQueue.FirstOrDefault(i => i.Value.Status == ViewModelStatus.ProcessingOnServer);

            // A default pair has key 0 and a null value, which marks "no match".
            if (item.Equals(default(KeyValuePair<int, ProcessQueueItemModel>)))
            {
                FindAnItemThatNeedToBeSubmitted();
            }
            else
            {
                PullServerForUpdatedStatus(item.Value);
            }

            Thread.Sleep(5000);
        }
    }

    /// <summary>
    /// Creates the shared process queue and reads the process timeout from the config file
    /// </summary>
    private static void Initialize()
    {
        _processQueue = new Dictionary<int, ProcessQueueItemModel>();
        _smartArrangerContainer = new Dictionary<int, SmartArrangerManager>();

        _processTimeout = GetProcessTimeOutFromConfigFile();
    }

    private static int GetProcessTimeOutFromConfigFile()
    {
        var configFile = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
        
        // Reads the setting from the executing assembly's own .config file.
        var readResult = int.TryParse(configFile.AppSettings.Settings[ConfigParameters.ProcessTimeout.GetDescription()]?.Value, out var timeout);

        // A missing key or a non-integer value falls back to 600 seconds.
        if(!readResult) timeout = 600;
  
        return timeout;
    }
    
    private static void PullServerForUpdatedStatus(ProcessQueueItemModel queueItem)
    {
        var id = queueItem.ViewId;
        SmartArrangerManager manager;
        lock (QueueLock)
        {
            // A view that was cancelled or applied meanwhile has no manager, so polling stops
            // silently.
            if (!_smartArrangerContainer.TryGetValue(id, out manager)) return;
        }

        // The timeout is checked before asking the server; a job still pending past the limit is
        // marked Failed without another inquiry.
        if (IsTimeout(queueItem))
        {
            queueItem.Status = ViewModelStatus.Failed;
            queueItem.Message = "Timeout has occurred during server process.";
        }
        else
        {
            try
            {
                var result = manager.InquiryRequestStatus(queueItem.ProcessRequestId);

                // An unsuccessful reply returns without raising the event, so the same item is
                // polled again on the next pass.
                if (!result.success) return;

                manager.DeleteGeneratedFiles();

                queueItem.Status = ViewModelStatus.ReadyToApply;
                queueItem.ProcessResult = result;
                
            }
            catch (Exception ex)
            {
                queueItem.Status = ViewModelStatus.Failed;
                queueItem.Message = ex.Message;
            }
        }

        // The handler is copied to a local first, so a window unsubscribing between the null check
        // and the call cannot cause a null invocation.
        var handler = NewResultReceived;

        if (handler != null)
            handler.Invoke(queueItem);
        else
            ShowBalloonIfProcessFinished(queueItem);
    } 

    /// <summary>
    /// Prompt a message balloon if the process of this queue item has been finished. 
    /// </summary>
    /// <param name="queueItem"> this queue item that has been checked for update recently </param>
    private static void ShowBalloonIfProcessFinished(ProcessQueueItemModel queueItem)
    {
        string message;

        var status = queueItem.Status;

        // Only the finished states ReadyToApply and Failed produce a balloon.
        if (status == ViewModelStatus.ReadyToApply)
        {
            message = Properties.Resources.ProcessCheckUpdateStatus + queueItem.ViewTitle + Properties.Resources.SuccessProcessBallonMessage;
        }
        else if(status == ViewModelStatus.Failed)
        {
            message = Properties.Resources.ProcessCheckUpdateStatus + queueItem.ViewTitle + Properties.Resources.FailedProcessBallonMessage;
        }
        else return;

       UiUtility.ShowBalloonTip(Properties.Resources.SmartAnnotationHeader, message, null);
    }

    private static bool IsTimeout(ProcessQueueItemModel queueItem)
    {
        // Measured from ProcessStartTime, set at submission; with a 600-second limit, a job
        // submitted at 10:00:00 fails on the first pass after 10:10:00.
        var elapsedTime = (DateTime.Now - queueItem.ProcessStartTime).TotalSeconds;

        return elapsedTime > _processTimeout;
    }

    private static void FindAnItemThatNeedToBeSubmitted()
    {
        KeyValuePair<int, ProcessQueueItemModel> item;
        SmartArrangerManager manager;
        // The lock covers only the lookup; the network call below runs outside it.
        lock (QueueLock)
        {
            item = _processQueue.FirstOrDefault(i => i.Value.Status == ViewModelStatus.Queued);
            if (item.Equals(default(KeyValuePair<int, ProcessQueueItemModel>)) || !_smartArrangerContainer.TryGetValue(item.Key, out manager)) return;
        }

        try
        {
            var submitResult = manager.SubmitNewRequest();

            // An unsuccessful submission goes through the catch, so the item becomes Failed and is
            // not picked again.
            if (!submitResult.success) throw new Exception(Properties.Resources.SendRequestFailedPromptMessage);
            
            item.Value.Status = ViewModelStatus.ProcessingOnServer;
            item.Value.ProcessRequestId = submitResult.request_id;
            // This starts the clock that IsTimeout measures.
            item.Value.ProcessStartTime = DateTime.Now;
        }
        catch (Exception ex)
        {
            item.Value.Status = ViewModelStatus.Failed;
            item.Value.Message = ex.Message;
        }
        
        // No balloon fallback here, so a submission outcome with no open window is only visible
        // after a window reopens.
        NewResultReceived?.Invoke(item.Value);
    }

    private void GetViewModelListStatus()
    {
        foreach (var viewModel in _viewModelList)
        {
            // Views without a manager entry keep their own status; queued views take the status
            // and message of their queue item.
            if (!_smartArrangerContainer.ContainsKey(viewModel.ViewId)) continue;

            viewModel.Status = _processQueue[viewModel.ViewId].Status;
            viewModel.Message = _processQueue[viewModel.ViewId].Message;
        }
    }

    private void DataGrid_GotFocus(object sender, RoutedEventArgs e)
    {
        // Only focus landing on a cell itself starts editing, so one click begins the edit.
        if (e.OriginalSource.GetType() != typeof(DataGridCell)) return;

        var grid = (DataGrid) sender;
        grid?.BeginEdit(e);
    }

    private void CheckBox_Header_Click(object sender, RoutedEventArgs e)
    {
        var cb = (CheckBox)e.OriginalSource;
        if (cb == null) return;

        var row = VisualTreeHelpers.FindAncestor<DataGridRow>(cb);
        // Column index 2 is the action combo box in the same row as the clicked check box.
        var cell = row.GetCellByColumnIndex(dgViewsList, 2);
        var cmb = cell.FindVisualChild<ComboBox>();
        if (cmb == null) return;

        // Checking a row with no action chosen fills in ArrangeBothExistingAndNewTags by its
        // description text.
        if (string.IsNullOrEmpty(cmb.Text) && cb.IsChecked == true)
        {
            cmb.Text = $"{ArrangerAction.ArrangeBothExistingAndNewTags.GetDescription()}";
        }
                
        if (cb.IsChecked == false)
        {
            // Clearing the selection raises SelectionChanged, which sets the row's Action back to
            // Initial.
            cmb.SelectedIndex = -1;
            cmb.Text = string.Empty;
        }
    }

    private void Action_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var comboBox = sender as ComboBox;

        if(comboBox?.DataContext is not RevitViewModel viewModel) return;

        if (comboBox.SelectedValue != null)
        {
            viewModel.Action = (ArrangerAction)comboBox.SelectedValue;
        }
        else
        {
            // A null selected value, as after unchecking the row, resets the action to Initial.
            viewModel.Action = ArrangerAction.Initial;
        }
    }

    private void CmbViewTypeFilter_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        ApplyViewFilter();
    }
}
