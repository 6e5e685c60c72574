/*
 * Lists fabrication shared parameters as grid rows and returns the ones the user picks as
 * SelectedParameters. A rule engine gives each row a fixed status, and only rows with the Ready
 * status can be selected. Ready rows that share the same service and dimension are linked as
 * siblings, so selecting one blocks the others until it is deselected. A click anywhere on a row,
 * or on its checkbox, toggles the selection. Exceptions in the constructor and handlers go to the
 * optional issue handler instead of propagating.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ListBox = System.Windows.Controls.ListBox;
using DataGrid = System.Windows.Controls.DataGrid;

namespace RalviNix.SmartAnnotation.Views
{
    public partial class ImportParameterView : Window
    {
        private readonly IIssueHandler _issueHandler;
        public IList<FabricationSharedParameterModel> SelectedParameters { get; private set; } = new List<FabricationSharedParameterModel>();
        /// <summary>
        /// Starts empty so the select and import handlers still run, on no rows, if building the
        /// items throws.
        /// </summary>
        private readonly IList<ImportParameterItem> _items = Array.Empty<ImportParameterItem>();

        /// <summary>
        /// Every lookup is optional and is passed unchanged to BuildImportItems and from there to
        /// the rule engine.
        /// </summary>
        public ImportParameterView(IList<FabricationSharedParameterModel> importable, ISet<string>? existingInProject = null, IDictionary<string, List<BuiltInCategory>>? serviceCategoryMap = null, IIssueHandler? issueHandler = null, IDictionary<string, string>? existingParameterNameToDimension = null, ISet<string>? nonFabricationBoundNames = null, IDictionary<string, FabricationDimensionUnitType>? sharedFileParameterUnitTypes = null, IDictionary<string, FabricationDimensionUnitType>? dimensionUnitTypes = null)
        {
            _issueHandler = issueHandler;
            InitializeComponent();
            try
            {
                // If this throws, the grid keeps no ItemsSource and _items stays empty.
                _items = BuildImportItems(importable, existingInProject, serviceCategoryMap,
                    existingParameterNameToDimension, nonFabricationBoundNames, sharedFileParameterUnitTypes, dimensionUnitTypes);
                this.ParametersGrid.ItemsSource = _items;
            }
            catch (Exception exception)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(ImportParameterView), exception);
            }
        }

        /// <summary>
        /// This is static and needs no window, so the classification can run on its own. The checks
        /// run in a fixed order: duplicate dimension, already used parameter, incompatible data
        /// type, service not found, and then Ready. A model that fails several checks gets the
        /// first status that matches.
        /// </summary>
        internal static IList<ImportParameterItem> BuildImportItems(IList<FabricationSharedParameterModel> importable, ISet<string>? existingInProject, IDictionary<string, List<BuiltInCategory>>? serviceCategoryMap, IDictionary<string, string>? existingParameterNameToDimension = null, ISet<string>? nonFabricationBoundNames = null, IDictionary<string, FabricationDimensionUnitType>? sharedFileParameterUnitTypes = null, IDictionary<string, FabricationDimensionUnitType>? dimensionUnitTypes = null)
        {
            var engine = new FabricationParameterRuleEngine(
                existingInProject, existingParameterNameToDimension, nonFabricationBoundNames, serviceCategoryMap,
                sharedFileParameterUnitTypes, dimensionUnitTypes);
            var items = importable.Select(m =>
            {
                var r = engine.Evaluate(m);
                if (r.IsDuplicateDimension) return new ImportParameterItem(m, ImportItemStatus.DuplicateDimension);
                if (r.IsAlreadyUsedParameter) return new ImportParameterItem(m, ImportItemStatus.AlreadyUsedParameter, r.ConflictingDimension);
                if (r.IsIncompatibleDataType) return new ImportParameterItem(m, ImportItemStatus.IncompatibleDataType);
                return !r.IsServiceFound ? new ImportParameterItem(m, ImportItemStatus.ServiceNotFound)
                    : new ImportParameterItem(m, ImportItemStatus.Ready);
            }).ToList();

            // At this point no item is blocked yet, so IsImportable here means a Ready status. For
            // example, three Ready items with service S and dimension D form the key "S|D" and one
            // group, and each item gets the other two as siblings. Groups of one are skipped, so
            // their items keep an empty sibling list.
            foreach (var group in items.Where(i => i.IsImportable).GroupBy(i => i.Service + "|" + i.Dimension).Where(g => g.Count() > 1))
            {
                var sharers = group.ToList();
                foreach (var item in sharers)
                    item.SetSiblings(sharers.Where(s => !ReferenceEquals(s, item)).ToList());
            }

            return items;
        }

        private void ButtonSelectAll_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Where is lazy, so IsImportable is checked after earlier items in the loop are
                // selected. Selecting the first row of a sibling group blocks its siblings, so
                // they are skipped, and only the first row of each group in list order ends up
                // selected.
                foreach (var item in _items.Where(i => i.IsImportable)) item.IsSelected = true;
            }
            catch (Exception exception)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(ButtonSelectAll_OnClick), exception);
            }
        }

        private void ButtonSelectNone_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Deselecting a selected item also unblocks its siblings, so after this every
                // Ready row is importable again.
                foreach (var item in _items) item.IsSelected = false;
            }
            catch (Exception exception)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(ButtonSelectNone_OnClick), exception);
            }
        }

        private void ButtonImport_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // SelectedParameters is replaced only when the user imports; otherwise it stays
                // the empty list set at construction.
                var selected = _items.Where(i => i.IsSelected).ToList();
                SelectedParameters = selected.Select(i => i.Model).ToList();
                // When the window is shown with ShowDialog, setting DialogResult closes it and
                // becomes the ShowDialog return value.
                DialogResult = true;
            }
            catch (Exception exception)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(ButtonImport_OnClick), exception);
            }
        }

        private void ButtonClose_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Runs in the preview phase, before the grid's own row selection. Clicks that land inside
        /// a checkbox are left alone so the checkbox's own toggle does not happen twice. Header
        /// clicks are also left alone so sorting and resizing still work.
        /// </summary>
        private void ParametersGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (IsCheckBox(e.OriginalSource as DependencyObject)) return;
                if (FindAncestor<DataGridColumnHeader>(e.OriginalSource as DependencyObject) != null) return;
                var row = FindAncestor<DataGridRow>(e.OriginalSource as DependencyObject);
                if (row == null) return;
                if (row?.DataContext is ImportParameterItem item && item.IsImportable)
                    item.IsSelected = !item.IsSelected;
                // This is set even for rows that cannot be imported, so clicking those rows does
                // nothing at all.
                e.Handled = true;
            }
            catch (Exception exception)
            {
                _issueHandler?.SendFeedbackToSupport(nameof(ParametersGrid_PreviewMouseLeftButtonDown), exception);
            }
        }

        /// <summary>
        /// Walks up visual parents from the clicked element until it finds a CheckBox or reaches
        /// the root.
        /// </summary>
        private static bool IsCheckBox(DependencyObject? obj)
        {
            while (obj != null)
            {
                if (obj is CheckBox) return true;
                obj = VisualTreeHelper.GetParent(obj);
            }
            return false;
        }

        private static T? FindAncestor<T>(DependencyObject? obj) where T : DependencyObject
        {
            while (obj != null)
            {
                if (obj is T match) return match;
                obj = VisualTreeHelper.GetParent(obj);
            }
            return null;
        }
    }

    /// <summary>
    /// Row model for the grid. Status is fixed when the item is built, while selection and sibling
    /// blocking change as the user clicks, and PropertyChanged keeps the bound columns current.
    /// </summary>
    public class ImportParameterItem : INotifyPropertyChanged
    {
        private bool _isSelected;
        /// <summary>
        /// True while a sibling in the same service and dimension group is selected.
        /// </summary>
        private bool _blockedBySibling;
        private IReadOnlyList<ImportParameterItem> _siblings = Array.Empty<ImportParameterItem>();

        public ImportParameterItem(FabricationSharedParameterModel model, ImportItemStatus status, string? conflictingDimension = null)
        {
            Model = model;
            Status = status;
            ConflictingDimension = conflictingDimension;
        }

        public FabricationSharedParameterModel Model { get; }
        public ImportItemStatus Status { get; }
        public string? ConflictingDimension { get; }
        internal void SetSiblings(IReadOnlyList<ImportParameterItem> siblings) => _siblings = siblings;

        public bool IsImportable => Status == ImportItemStatus.Ready && !_blockedBySibling;
        public bool IsBlockedBySibling => _blockedBySibling;

        public string StatusText
        {
            get
            {
                // The conflict text overrides the status text. Only Ready items have siblings, so
                // this text only ever replaces "Ready".
                if (_blockedBySibling) return "Conflict — pick one";
                return Status switch
                {
                    ImportItemStatus.Ready => "Ready",
                    ImportItemStatus.DuplicateDimension => "Already mapped",
                    ImportItemStatus.ServiceNotFound => "Service not found",
                    ImportItemStatus.AlreadyUsedParameter => string.IsNullOrEmpty(ConflictingDimension)
                        ? "Parameter already in use"
                        : "Parameter used by '" + ConflictingDimension + "'",
                    ImportItemStatus.IncompatibleDataType => "Incompatible type",
                    _ => ""
                };
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Selecting an item that cannot be imported is ignored, but clearing a selection
                // is always allowed. An unchanged value returns early, so no event fires and
                // nothing is passed on to the siblings.
                if (!IsImportable && value) return;
                if (_isSelected == value) return;
                _isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                // Each change is passed to every sibling. For example, with siblings A and B,
                // selecting A blocks B and B shows "Conflict — pick one". Deselecting A unblocks
                // B.
                foreach (var sib in _siblings) sib.BlockBySibling(value);
            }
        }

        internal void BlockBySibling(bool block)
        {
            if (_blockedBySibling == block) return;
            _blockedBySibling = block;
            // A newly blocked item is also deselected through the setter, which does nothing if it
            // was not selected.
            if (block) IsSelected = false;
            // These three properties are computed from _blockedBySibling, so the bindings are told
            // they changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsImportable)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsBlockedBySibling)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(StatusText)));
        }

        public string Service => Model.Service;
        public string Dimension => Model.Dimension;
        public string ParameterName => Model.ParameterName;

        public event PropertyChangedEventHandler? PropertyChanged;
    }
}
