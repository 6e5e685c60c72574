/*
 * Backs an editor for the alternate parameters of a tag-properties collection. It offers a fixed
 * list of built-in element parameters the user can tick, plus a free list of custom parameter
 * names. Each user change goes through Save: ticking a built-in, adding or deleting a name, or
 * confirming an edit. Save writes the selected built-in ids and cleaned custom names back to the
 * shared collection and rebuilds the summary text. Refresh reloads state from that collection and
 * Clear resets it; both go through ApplyState, which writes nothing back. Typing in the new-name
 * box updates a warning as the text changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RalviNix.SmartAnnotation.Models;
using RalviNix.RevitBox.Mvvm;

namespace RalviNix.SmartAnnotation.ViewModels;

public class AlternateParamsViewModel : INotifyPropertyChanged
{
    private readonly TagPropertiesCollectionViewModel _collection;
    private string _summaryText = string.Empty;
    private string _newParamText = string.Empty;
    /// <summary>
    /// Titles of the built-in parameters, captured once in the constructor and compared ignoring
    /// case. A custom name that matches one gets the advisory built-in warning instead of an error.
    /// </summary>
    private readonly HashSet<string> _builtInParamNames;
    private string? _warningText;
    /// <summary>
    /// True when the current warning is only advisory because the name matches a built-in parameter
    /// title; IsError then reports false.
    /// </summary>
    private bool _isBuiltInWarning;

    public ObservableCollection<ElementParameterViewModel> BuiltInParams { get; }
    public ObservableCollection<ParameterNameEntry> CustomParams { get; }
    public bool HasBuiltInParams => BuiltInParams.Count > 0;

    public string SummaryText
    {
        get => _summaryText;
        private set { _summaryText = value; Notify(); }
    }

    public string NewParamText
    {
        get => _newParamText;
        set
        {
            _newParamText = value;
            Notify();
            // Validation runs on the trimmed text, so "  Mark " is checked as "Mark".
            UpdateWarning(value?.Trim());
        }
    }

    public string? WarningText
    {
        get => _warningText;
        private set
        {
            _warningText = value;
            Notify();
            Notify(nameof(HasWarning));
            Notify(nameof(IsError));
        }
    }

    public bool HasWarning => !string.IsNullOrEmpty(_warningText);

    public bool IsBuiltInWarning
    {
        get => _isBuiltInWarning;
        private set { _isBuiltInWarning = value; Notify(); Notify(nameof(IsError)); }
    }

    /// <summary>
    /// Only a duplicate custom name counts as an error; the built-in-name warning still shows but
    /// does not make IsError true.
    /// </summary>
    public bool IsError => HasWarning && !IsBuiltInWarning;

    public ICommand AddCommand { get; }
    public ICommand DeleteCommand { get; }
    public ICommand EditCommand { get; }
    public ICommand ConfirmEditCommand { get; }
    public ICommand CancelEditCommand { get; }

    public AlternateParamsViewModel(ElementInfoModel elementInfo, TagPropertiesCollectionViewModel collection)
    {
        _collection = collection;
        BuiltInParams = new ObservableCollection<ElementParameterViewModel>();
        CustomParams = new ObservableCollection<ParameterNameEntry>();

        foreach (var param in elementInfo.AlternateParameters ?? Enumerable.Empty<ElementParameterModel>())
        {
            var vm = new ElementParameterViewModel(param.Parameter);
            vm.PropertyChanged += OnBuiltInParamChanged;
            BuiltInParams.Add(vm);
        }

        _builtInParamNames = new HashSet<string>(
            BuiltInParams.Select(p => p.Title),
            StringComparer.OrdinalIgnoreCase);


        AddCommand = new RelayCommand(AddParam);

        DeleteCommand = new RelayCommand<ParameterNameEntry>(DeleteParam);
        EditCommand = new RelayCommand<ParameterNameEntry>(e => e?.StartEditing());
        ConfirmEditCommand = new RelayCommand<ParameterNameEntry>(ConfirmEdit);
        CancelEditCommand = new RelayCommand<ParameterNameEntry>(e => e?.CancelEdit());
    }

    /// <summary>
    /// Refresh copies the collection's current ids and names into this view. Clear empties the view
    /// only and writes nothing to the collection, because ApplyState never calls Save.
    /// </summary>
    public void Refresh() => ApplyState(new HashSet<int>(_collection.GetBuiltInParameterIds()), _collection.GetCustomParameters());
    public void Clear() => ApplyState(new HashSet<int>(), Enumerable.Empty<string>());

    private void ApplyState(ISet<int> activeIds, IEnumerable<string> customNames)
    {
        foreach (var item in BuiltInParams)
        {
            // The handler is detached while Selected is set, so loading state does not trigger
            // Save and write partial values back to the collection in the middle of the loop.
            item.PropertyChanged -= OnBuiltInParamChanged;
            item.Selected = activeIds.Contains((int)item.Parameter);
            item.PropertyChanged += OnBuiltInParamChanged;
        }

        CustomParams.Clear();
        foreach (var name in customNames) CustomParams.Add(new ParameterNameEntry(name));

        // Resetting the text also clears any warning, through the NewParamText setter.
        NewParamText = string.Empty;
        UpdateSummary();
    }

    private void OnBuiltInParamChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ElementParameterViewModel.Selected)) Save();
    }

    private void AddParam()
    {
        var name = NewParamText?.Trim();
        // Empty input and names already in the custom list, in any casing, are ignored silently;
        // the warning shown while typing is what tells the user why.
        if (string.IsNullOrEmpty(name) || IsDuplicate(name)) return;
        CustomParams.Add(new ParameterNameEntry(name));
        NewParamText = string.Empty;
        Save();
    }

    private void DeleteParam(ParameterNameEntry? entry)
    {
        if (entry == null) return;
        CustomParams.Remove(entry);
        Save();
    }

    private void ConfirmEdit(ParameterNameEntry? entry)
    {
        if (entry == null) return;
        var newName = entry.EditingName?.Trim();
        if (string.IsNullOrEmpty(newName)) return;
        // Only other entries are compared, so renaming "Mark" to "MARK" on the same entry is
        // accepted. A clash flags the entry and returns before ConfirmEdit, so the entry stays in
        // edit mode and nothing is saved.
        if (CustomParams.Where(e => e != entry).Any(e => e.Name.Equals(newName, StringComparison.OrdinalIgnoreCase)))
        {
            entry.IsDuplicate = true;
            return;
        }
        entry.ConfirmEdit();
        Save();
    }

    private void Save()
    {
        var builtInIds = BuiltInParams
            .Where(e => e.Selected == true)
            .Select(e => (int)e.Parameter)
            .ToList();

        // Blank names are dropped and the rest are trimmed and deduplicated ignoring case. For
        // example " Mark" followed by "mark" is saved once, as "Mark".
        var customNames = CustomParams
            .Where(e => !string.IsNullOrWhiteSpace(e.Name))
            .Select(e => e.Name.Trim())
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .ToList();

        _collection.SetBuiltInParameters(builtInIds);
        _collection.SetCustomParameters(customNames);
        UpdateSummary();
    }

    private void UpdateSummary()
    {
        var names = BuiltInParams
            .Where(e => e.Selected == true)
            .Select(e => e.Title)
            .Concat(CustomParams
                .Where(e => !string.IsNullOrWhiteSpace(e.Name))
                .Select(e => e.Name))
            .ToList();

        // For example, two ticked built-ins plus one custom name give "3 Parameters"; a single
        // name is shown as it is.
        SummaryText = names.Count switch
        {
            0 => string.Empty,
            1 => names[0],
            _ => $"{names.Count} Parameters",
        };
    }

    private void UpdateWarning(string? name)
    {
        // Checks run in order: empty text clears the warning, a custom duplicate is an error, and
        // a built-in title match is only advisory. A name that is both a custom entry and a
        // built-in title therefore reports the duplicate error.
        if (string.IsNullOrEmpty(name))
        {
            WarningText = null;
            IsBuiltInWarning = false;
        }
        else if (IsDuplicate(name))
        {
            WarningText = "The parameter already exists.";
            IsBuiltInWarning = false;
        }
        else if (_builtInParamNames.Contains(name))
        {
            WarningText = "The parameter already exists as a Revit Parameter and may not show any value.";
            IsBuiltInWarning = true;
        }
        else
        {
            WarningText = null;
            IsBuiltInWarning = false;
        }
    }

    private bool IsDuplicate(string name) =>
        CustomParams.Any(e => e.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

    public event PropertyChangedEventHandler? PropertyChanged;
    private void Notify([CallerMemberName] string? p = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(p));
}
