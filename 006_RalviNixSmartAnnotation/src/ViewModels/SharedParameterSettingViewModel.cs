using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using Autodesk.Revit.DB;

using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Services;

namespace RalviNix.SmartAnnotation.ViewModels;

/// <summary>
/// ViewModel providing backing logic for the shared-parameter management view that allows
/// the user to browse, add, import, and remove the fabrication shared parameters stored by the
/// add-in and to reset rows to their default bindings.
/// </summary>
/// <remarks>
/// <para>
/// This view model is constructed from the fabrication shared parameters currently persisted in the
/// Revit project together with the operation services and plugin settings storage. It exposes the
/// observable collection bound to the parameter grid and the lists of selectable length and angle
/// parameters resolved from the shared parameter file.
/// </para>
/// <para>
/// Edits made in the grid are not applied immediately to the stored parameter definitions.
/// <see cref="CommitChanges(bool)"/> persists the auto-update setting, applies pending parameter
/// mappings, and creates any newly added parameters.
/// </para>
/// </remarks>
public class SharedParameterSettingViewModel : INotifyPropertyChanged
{
    #region Members

    /// <summary>Service providing fabrication part operations and shared parameter management.</summary>
    private readonly IFabricationPartService _partService;

    /// <summary>Storage abstraction for reading and persisting plugin settings.</summary>
    private readonly IPluginSettingStorage _pluginSetting;

    /// <summary>Handler responsible for collecting feedback/errors for the support team.</summary>
    private readonly IIssueHandler _issueHandler;

    /// <summary>Backing collection of shared parameter view models shown in the grid.</summary>
    private readonly ObservableCollection<FabricationSharedParameterViewModel> _parametersCollection;

    /// <summary>Parameter view models that were newly added in the current editing session and not yet created in the project.</summary>
    private readonly HashSet<FabricationSharedParameterViewModel> _addList;

    /// <summary>Lookup from service title to the list of Revit BuiltInCategories associated with that service.</summary>
    private Dictionary<string, List<BuiltInCategory>> _serviceCategoryLookup = new Dictionary<string, List<BuiltInCategory>>();

    /// <summary>Lookup from dimension name to its dimension unit type.</summary>
    private Dictionary<string, FabricationDimensionUnitType> _dimensionUnitTypes = new Dictionary<string, FabricationDimensionUnitType>(StringComparer.Ordinal);

    /// <summary>Indicates whether the existing (non-added) parameters were modified and need to be applied to the project.</summary>
    private bool _existingParamsDirty;

    /// <summary>Sentinel value used in the grouped combo-box to select/reset the default parameter.</summary>
    public const string ResetToDefaultSentinel = "<Default>";

    #endregion

    #region Controls

    /// <summary>
    /// Collection of shared parameters that are bound to the project, displayed in the parameter grid
    /// in the UI. Each item is a view model wrapping the underlying shared parameter model.
    /// </summary>
    public ObservableCollection<FabricationSharedParameterViewModel> ParametersCollection => _parametersCollection;

    /// <summary>
    /// Flat list of all available shared parameters entries (both headers and options)
    /// that can be bound to a service. Rebuilt from the shared parameter file to reflect the
    /// file currently referenced by Revit.
    /// </summary>
    public ObservableCollection<ParameterFileEntry> AvailableLengthParameters { get; } = new();
    public ObservableCollection<ParameterFileEntry> AvailableAngleParameters { get; } = new();

    /// <summary>
    /// Map from parameter name to all rows that bind that parameter.
    /// </summary>
    public IReadOnlyDictionary<string, IReadOnlyList<FabricationSharedParameterViewModel>> ParameterUsageMap => _parameterUsageMap;

    /// <summary>Whether parameter values are automatically recalculated for existing fabrication parts.</summary>
    public bool AutoUpdateFabricationParameter { get; }

    /// <summary>Map from ParameterName to all FabricationSharedParameterViewModels that bind that parameter.
    /// Rebuilt by <see cref="RebuildParameterUsageMap"/>; rows with an empty or default ParameterName are excluded.
    /// Each value list is a read-only snapshot — add through the ViewModel, not by mutating the returned list.</summary>
    private Dictionary<string, IReadOnlyList<FabricationSharedParameterViewModel>> _parameterUsageMap = new();

    /// <summary>
    /// Raised when the parameter usage map changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Constructure

    /// <summary>
    /// Initializes a new instance of the <see cref="SharedParameterSettingViewModel"/> class,
    /// building the view model collections from the supplied shared parameter models and services,
    /// and loading the auto-update toggle from the plugin settings.
    /// </summary>
    /// <param name="sharedParameters">Fabrication shared parameters currently persisted in the project, one per service/dimension pair.</param>
    /// <param name="partService">Service used to perform shared parameter and project-level operations (create, remove, resolve categories, etc.).</param>
    /// <param name="pluginSetting">Storage providing access to persisted plugin settings.</param>
    /// <param name="issueHandler">Optional handler used to record exceptions for support feedback.</param>
    public SharedParameterSettingViewModel(
        IList<FabricationSharedParameterModel> sharedParameters,
        IFabricationPartService partService,
        IPluginSettingStorage pluginSetting,
        IIssueHandler issueHandler = null)
    {
        _partService = partService;
        _pluginSetting = pluginSetting;
        _issueHandler = issueHandler;
        _parametersCollection = new ObservableCollection<FabricationSharedParameterViewModel>(
            sharedParameters.Select(p => new FabricationSharedParameterViewModel(p)));
        _addList = new HashSet<FabricationSharedParameterViewModel>();

        // If any pre-existing parameter needs a schema migration, mark the set
        // dirty so the next CommitChanges persists it.
        if (sharedParameters.Any(p => p.NeedsSchemaMigration)) _existingParamsDirty = true;

        var setting = _pluginSetting.GetSetting();
        // With no stored setting, auto-update defaults to true.
        AutoUpdateFabricationParameter = setting?.AutoUpdateFabricationParameter ?? true;
        // Handlers are attached to the initial rows here because CollectionChanged is hooked only
        // afterwards and does not fire for the initial rows.
        foreach (var item in _parametersCollection) item.PropertyChanged += OnParameterViewModelPropertyChanged;
        _parametersCollection.CollectionChanged += OnParametersCollectionChanged;
        RebuildParameterUsageMap();
    }

    /// <summary>
    /// Populates the service categories and dimension unit lookups from the available fabrication services,
    /// then evaluates each row: rows with an already used parameter or an incompatible data type are removed,
    /// and rows without a category receive the first available category of their service or are removed.
    /// </summary>
    /// <param name="services">All available fabrication services (groups of buttons) together with their dimensions.</param>
    public void InitializeServices(IList<FabricationGroupModel> services)
    {
        // Services are grouped by title across all groups, so two services with the same title
        // share one category list; for example, titles found with categories A and B give the list
        // A, B.
        var services1 = services.SelectMany(g => g.Services).GroupBy(s => s.Title).ToList();
        _serviceCategoryLookup = services1.ToDictionary(
            g => g.Key,
            g => g.Select(s => s.Category).Distinct().ToList());
        _dimensionUnitTypes = new Dictionary<string, FabricationDimensionUnitType>(StringComparer.Ordinal);
        // When the same dimension name appears in several services, the last one enumerated wins
        // its unit type.
        foreach (var dim in services1.SelectMany(s => s).SelectMany(s => s.Dimensions))
            _dimensionUnitTypes[dim.Name] = dim.UnitType;

        var engine = new FabricationParameterRuleEngine(
            null, null,
            _partService.GetNonFabricationBoundParameterNames(),
            _serviceCategoryLookup,
            _partService.GetSharedFileParameterUnitTypes(),
            _dimensionUnitTypes);

        var rowsToRemove = new List<FabricationSharedParameterViewModel>();
        // Rows are collected first and removed after the loop, because removing from an
        // ObservableCollection while enumerating it throws.
        foreach (var item in _parametersCollection)
        {
            var result = engine.Evaluate(item.Model);
            // Rows whose parameter is already used or whose data type does not match are removed,
            // even when a category is already set.
            if (result.IsAlreadyUsedParameter || result.IsIncompatibleDataType)
            {
                rowsToRemove.Add(item);
            }
            else if (item.Category == default)
            {
                // A row with no category gets the first category of its service; when the service
                // is unknown or has no categories, the row is removed.
                if (result.IsServiceFound && result.AvailableCategories.Count > 0)
                    item.Model.Category = result.AvailableCategories[0];
                else
                    rowsToRemove.Add(item);
            }
        }

        foreach (var row in rowsToRemove)
            _parametersCollection.Remove(row);
    }

    public void RefreshAvailableParameters()
    {
        try
        {
            // Both lists are cleared before the file is read, so if the read throws they stay
            // empty instead of keeping stale entries.
            AvailableLengthParameters.Clear();
            AvailableAngleParameters.Clear();

            var Params = _partService.GetAvailableSharedFileParameters();

            // Each group header is followed by its parameters, and the list is grouped by the
            // second tuple field, so the combo box shows one header per group.
            foreach (IGrouping<string?, (string, string, FabricationDimensionUnitType)> group  in Params.Where(p => p.Item3 == FabricationDimensionUnitType.Length).GroupBy(p => p.Item2))
            {
                AvailableLengthParameters.Add(ParameterFileEntry.ForGroupHeader(group.Key));

                foreach (var parameter in group)
                {
                    AvailableLengthParameters.Add(ParameterFileEntry.ForParameter(parameter.Item1));
                }
            }

            foreach (IGrouping<string?, (string, string, FabricationDimensionUnitType)> group  in Params.Where(p => p.Item3 == FabricationDimensionUnitType.Angle).GroupBy(p => p.Item2))
            {
                AvailableAngleParameters.Add(ParameterFileEntry.ForGroupHeader(group.Key));

                foreach (var parameter in group)
                {
                    AvailableAngleParameters.Add(ParameterFileEntry.ForParameter(parameter.Item1));
                }
            }

            // The ws.Y entry is appended last to both lists, after all groups, so it is always
            // selectable even when the file holds no parameters.
            AvailableLengthParameters.Add(ParameterFileEntry.ForParameter(ws.Y));
            AvailableAngleParameters.Add(ParameterFileEntry.ForParameter(ws.Y));
        }
        catch (Exception ex) { _issueHandler?.SendFeedbackToSupport(ws.y, ex); }
    }

    /// <summary>
    /// Adds a new shared parameter model to the editing collection.
    /// The parameter is NOT created in the project until <see cref="CommitChanges(bool)"/> is called.
    /// CommitChanges creates added parameters via <see cref="CreateAddedParameters"/>.
    /// </summary>
    public bool AddParameter(FabricationSharedParameterModel model)
    {
        // Enforce one shared parameter per Service + Dimension combination.
        if (_parametersCollection.Any(p => p.Service == model.Service && p.Dimension == model.Dimension))
            return false;
        var newVm = new FabricationSharedParameterViewModel(model);
        _addList.Add(newVm);
        _parametersCollection.Add(newVm);
        return true;
    }

    public void ReloadParameters()
    {
        var fresh = _partService.GetSharedParameters()
            .Select(p => new FabricationSharedParameterViewModel(p))
            .ToList();

        // Keep rows the user added this session that are not in the freshly loaded set.
        var survivors = _addList.Where(vm => !fresh.Any(f => f.Service == vm.Service && f.Dimension == vm.Dimension)).ToList();
        _addList.RemoveWhere(vm => !survivors.Contains(vm));
        _parametersCollection.Clear();
        foreach (var vm in fresh) _parametersCollection.Add(vm);
        foreach (var vm in survivors) _parametersCollection.Add(vm);
        // Fresh rows reflect the project state, so pending mapping edits to existing rows are
        // discarded.
        _existingParamsDirty = false;
    }

    public void AddImportedParameters(IList<FabricationSharedParameterModel> models)
    {
        foreach (var model in models)
        {
            // Imported rows whose Service and Dimension pair already exists are skipped, keeping
            // one row per pair as AddParameter does; duplicates within the same import are also
            // skipped because each accepted row is added before the next check.
            if (_parametersCollection.Any(vm => vm.Service == model.Service && vm.Dimension == model.Dimension))
                continue;
            // The unit type comes from the loaded services, so this only takes effect after
            // InitializeServices; when the dimension is unknown the imported unit type is kept.
            if (_dimensionUnitTypes.TryGetValue(model.Dimension, out var unitType))
                model.UnitType = unitType;
            var vm = new FabricationSharedParameterViewModel(model);
            _addList.Add(vm); // mark as new so CreateAddedParameters persists it
            _parametersCollection.Add(vm);
        }
    }

    /// <summary>
    /// Removes shared parameter rows from the editing collection and removes the
    /// already committed ones from the Revit project.
    /// </summary>
    public bool RemoveParameters(IList<FabricationSharedParameterViewModel> toRemove)
    {
        // Rows in _addList were never written to the project, so only the others are removed
        // through the part service.
        var committed = toRemove.Where(p => !_addList.Contains(p)).ToList();
        // Project removals happen before the rows leave the collection; if a removal throws, no
        // row is taken out of the grid.
        foreach (var vm in committed) _partService.RemoveParameter(vm.Model);
        foreach (var vm in toRemove)
        {
            _addList.Remove(vm);
            _parametersCollection.Remove(vm);
        }
        var requiresProjectUpdate = committed.Any(); // Only committed parameters need to be removed from the project
        return requiresProjectUpdate;
    }

    /// <summary>
    /// Persists the shared parameter editing session: stores the auto-update setting,
    /// applies modified existing-parameter mappings when there are pending changes, and creates
    /// any newly added parameters in the project.
    /// </summary>
    /// <param name="autoUpdate">Value for the auto-update fabrication parameter setting.</param>

    public (bool needCommit, bool addSuccess) CommitChanges(bool autoUpdate)
    {
        // As in the constructor, GetSetting may return null (an empty settings file); a new
        // setting then stores the auto-update value.
        var setting = _pluginSetting.GetSetting() ?? new PluginSettingModel();
        setting.AutoUpdateFabricationParameter = autoUpdate;
        _pluginSetting.SetSetting(setting);

        var requiresProjectUpdate = false;

        // The dirty flag is cleared and a project update is reported even when no committed rows
        // remain, because the flag alone drives this branch.
        if (_existingParamsDirty)
        {
            // Only rows that were committed before this session are sent as mappings; rows still
            // in _addList are created separately by CreateAddedParameters.
            var pairs = _parametersCollection.Where(p => !_addList.Contains(p)).Select(p => p.Model).ToList();
            if (pairs.Any()) _partService.ApplyParameterMappings(pairs);
            _existingParamsDirty = false;
            requiresProjectUpdate = true;
        }

        // Creation runs after mappings are applied, so added rows reach the project only once
        // existing bindings are updated; a failure leaves _addList intact for a retry.
        var addSuccess = CreateAddedParameters();
        if (addSuccess) requiresProjectUpdate = true;

        return (requiresProjectUpdate, addSuccess);
    }

    public void MarkExistingParamsDirty(FabricationSharedParameterViewModel? row)
    {
        // Edits to rows that are still only added need no mapping update, since the whole model is
        // created on commit.
        if (row != null && !_addList.Contains(row)) _existingParamsDirty = true;
    }

    public bool IsInAddList(FabricationSharedParameterViewModel vm) => _addList.Contains(vm);
    public string? GetSharedParameterFilePath() => _partService.GetSharedParameterFilePath();
    public void SetSharedParameterFilePath(string? path, bool createNew) => _partService.SetSharedParameterFilePath(path, createNew);
    public IList<FabricationSharedParameterModel> GetImportableParametersFromFile(string jsonPath) => _partService.GetImportableParametersFromFile(jsonPath);
    public ISet<string> GetNonFabricationBoundParameterNames() => _partService.GetNonFabricationBoundParameterNames();
    public IDictionary<string, FabricationDimensionUnitType> GetSharedFileParameterUnitTypes() => _partService.GetSharedFileParameterUnitTypes();
    public IDictionary<string, FabricationDimensionUnitType> GetDimensionUnitTypes() => _dimensionUnitTypes;
    public ISet<string> GetExistingKeys()
        => _parametersCollection.Select(vm => vm.Service + ws.FE + vm.Dimension).ToHashSet(StringComparer.Ordinal);
    public Dictionary<string, List<BuiltInCategory>> GetServiceCategoryLookup() => _serviceCategoryLookup;

    /// <summary>
    /// Returns a dictionary mapping shared parameter name → parameter dimension,
    /// built from the current in-memory shared parameter list.
    /// Returns the first match per parameter name when multiple rows share the same parameter name.
    /// </summary>
    public IDictionary<string, string> GetParameterNameToDimensionMap()
    {
        var map = new Dictionary<string, string>(StringComparer.Ordinal);
        foreach (var vm in _parametersCollection)
        {
            if (string.IsNullOrEmpty(vm.ParameterName) || vm.ParameterName == ws.Y || string.IsNullOrEmpty(vm.Dimension)) continue;
            // When several rows bind the same parameter name, the first row in grid order decides
            // the dimension.
            if (!map.ContainsKey(vm.ParameterName))
                map[vm.ParameterName] = vm.Dimension;
        }
        return map;
    }

    /// <summary>
    /// Creates all parameters that were added during this editing session.
    /// Called from <see cref="CommitChanges"/>.
    /// </summary>
    /// <returns>True when parameters were created; false when there was nothing to create or creation failed.</returns>
    private bool CreateAddedParameters()
    {

        if (_addList.Count == 0) return false;

        try
        {
            foreach (var vm in _addList)
                _partService.CreateNewParameter(vm.Model);
            // _addList is cleared only after every row was created; if one creation throws, rows
            // already created stay in the list and are created again on the next commit.
            _addList.Clear();
            return true;
        }
        catch (Exception ex) { _issueHandler?.SendFeedbackToSupport(ws.Z, ex); return false; }
    }

    #endregion

    #region Events

    /// <summary>
    /// Attach/detach PropertyChanged from parameter VMs when the collection changes.
    /// </summary>
    private void OnParametersCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems != null)
        {
            foreach (FabricationSharedParameterViewModel vm in e.NewItems)
                vm.PropertyChanged += OnParameterViewModelPropertyChanged;
        }
        if (e.OldItems != null)
        {
            foreach (FabricationSharedParameterViewModel vm in e.OldItems)
                vm.PropertyChanged -= OnParameterViewModelPropertyChanged;
        }
        // Rebuilding on every change, including Clear and Remove, keeps the usage map in step with
        // the grid; a Reset from Clear carries no OldItems, so handlers on cleared rows stay
        // attached.
        RebuildParameterUsageMap();
    }

    /// <summary>
    /// Rebuild the usage map whenever the watched property of a row changes.
    /// </summary>
    private void OnParameterViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only changes to the ws.Q property trigger a rebuild; other row edits leave the usage map
        // as it was.
        if (e.PropertyName == ws.Q) RebuildParameterUsageMap();
    }

    /// <summary>
    /// Recompute _parameterUsageMap and raise PropertyChanged so bound views update.
    /// </summary>
    private void RebuildParameterUsageMap()
    {
        var map = new Dictionary<string, List<FabricationSharedParameterViewModel>>(StringComparer.Ordinal);
        foreach (var vm in _parametersCollection)
        {
            var name = vm.ParameterName;
            // Rows with no parameter name or with the ws.Y entry are left out, so they never count
            // as sharing a parameter with other rows.
            if (string.IsNullOrEmpty(name) || name == ws.Y) continue;
            if (!map.TryGetValue(name, out var list))
                map[name] = list = new List<FabricationSharedParameterViewModel>();
            list.Add(vm);
        }
        // A new dictionary replaces the old one instead of being edited in place, so a reader
        // holding the previous map never sees it change mid-enumeration.
        _parameterUsageMap = map.ToDictionary(kvp => kvp.Key, kvp => (IReadOnlyList<FabricationSharedParameterViewModel>)kvp.Value);
        // Consumers of ParameterUsageMap only learn of changes through this notification, so it
        // must fire after the new dictionary is assigned; raising it before the assignment would
        // let bindings read the previous map.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(ws.z));
    }

    #endregion
}
