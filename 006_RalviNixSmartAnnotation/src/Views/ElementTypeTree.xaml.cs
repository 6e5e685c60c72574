using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using ModernWpf.Controls;
using RalviNix.SmartAnnotation.Exceptions;
using SettingErrors = RalviNix.SmartAnnotation.Exceptions.SettingErrors;
using RalviNix.SmartAnnotation.Filters;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.Services;
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Views;

/// <summary>
/// Interaction logic for ElementTypeTree.xaml
/// </summary>
public partial class ElementTypeTree
{
    private readonly IMessageBoxService _messageBoxService;
    
    // Category of the elements in the list, to assist selecting by view.
    private BuiltInCategory _typesCategory;

    /// <summary>
    /// Value of item source dependency property.
    /// </summary>
    public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register(nameof(ItemsSource), typeof(BindingList<ElementTypeSelect>),
            typeof(ElementTypeTree), new PropertyMetadata(null, SetItemSource));

    /// <summary>
    /// Item source of embedded TreeView control.
    /// </summary>
    public BindingList<ElementTypeSelect> ItemsSource
    {
        get => (BindingList<ElementTypeSelect>) GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    /// <summary>
    /// Value of selection filter dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectionFilterProperty =
        DependencyProperty.Register(nameof(SelectionFilter), typeof(IElementTypeSelectionFilter),
            typeof(ElementTypeTree));


    /// <summary>
    /// Filter that defines any extra condition elements must satisfy apart from being any of the
    /// types of the list to be selectable.
    /// </summary>
    public IElementTypeSelectionFilter SelectionFilter
    {
        get => (IElementTypeSelectionFilter) GetValue(SelectionFilterProperty);
        set => SetValue(SelectionFilterProperty, value);
    }

    /// <summary>
    /// Called by the ItemsSource dependency property changed call back. 
    /// </summary>
    /// <param name="d">Reference to control.</param>
    /// <param name="e">Event arguments.</param>
    private static void SetItemSource(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var elementTypeTree = d as ElementTypeTree;
        var elementTypes = (BindingList<ElementTypeSelect>) e.NewValue;
        elementTypeTree?.InitTree(elementTypes);
    }

    public ElementTypeTree()
    {
        InitializeComponent();
        
        _messageBoxService = new MessageBoxService();

        // Under a thread-modal loop the button is hidden before any handler can start a pick.
        if (System.Windows.Interop.ComponentDispatcher.IsThreadModal)
        {
            // Picking elements from a view is not possible under a thread modal loop
            ButtonPickFromView.Visibility = System.Windows.Visibility.Collapsed;
        }
    }

    /// <summary>
    /// Removes all items in the tree.
    /// </summary>
    public void Clear()
    {
        TreeViewElementTypes.Items.Clear();
        IgnoreTypeFilterTextBox.Text = string.Empty;
    }

    private void InitTree(BindingList<ElementTypeSelect> elementTypes)
    {
        Clear();
        
        if (elementTypes == null || !elementTypes.Any())
            return;
        
        // The category is taken from the first item only, so the list is assumed to hold types of
        // a single category; picking from a view uses it.
        _typesCategory = elementTypes.First().Category;
        
        var groupByFamilyName = elementTypes
            .GroupBy(t => t.FamilyName)
            .ToList();

        foreach (var familyByName in groupByFamilyName.OrderBy(f=>f.Key))
        {
            // A node holding all element types by a family name
            var startsHighlighted = familyByName.Any(t => t.Highlighted);
            var familyTreeNode = new TreeNode(familyByName.Key, startsHighlighted);
            
            // initial state is what is mostly the case, which is checked for all
            var isChecked = true;
            var isUnchecked = true;
            
            // Build all the leave nodes with each containing an element type object
            foreach (var elementType in familyByName.OrderBy(t=>t.Title))
            {
                // A null Selected counts as not checked here and also fails the unchecked test
                // below, so any null item makes the family node indeterminate.
                isChecked &= elementType.Selected ?? false;
                isUnchecked &= (bool?)elementType.Selected == false;
                familyTreeNode.AddChild(elementType);
            }

            // Example: two types checked and one unchecked gives neither flag, so the family node
            // starts as null (indeterminate).
            if (isChecked)
                familyTreeNode.IsChecked = true;
            else if (isUnchecked)
                familyTreeNode.IsChecked = false;
            else
                familyTreeNode.IsChecked = null;
            
            TreeViewElementTypes.Items.Add(familyTreeNode);
        }
    }

    private void ButtonCheckAll_OnClick(object sender, System.Windows.RoutedEventArgs e)
    {
        SetItemsCheckState(true);
    }

    private void ButtonCheckNone_OnClick(object sender, System.Windows.RoutedEventArgs e)
    {
        SetItemsCheckState(false);
    }

    /// <summary>
    /// Set all items to a check state
    /// </summary>
    /// <param name="value">True checks all, false unchecked all</param>
    private void SetItemsCheckState(bool value)
    {
        foreach (TreeNode item in TreeViewElementTypes.Items)
        {
            item.IsChecked = value;
        }
    }

    /// <summary>
    /// Filters tree view on every text change.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void IgnoreTypeFilterTextBox_OnTextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
    {
        FilterTypes(IgnoreTypeFilterTextBox.Text);
    }

    /// <summary>
    /// Filtering types to display only those who's family names contain given substring.
    /// </summary>
    /// <param name="familyName">Substring search pattern, case insensitive.</param>
    public void FilterTypes(string familyName)
    {
        if (ItemsSource == null)
            return;
        
        // Filters and expansion are reset first so that each search starts from the full tree and
        // not from the previous result.
        TreeViewElementTypes.Items.Filter = null;
        foreach (TreeNode treeNode in TreeViewElementTypes.Items)
        {
            treeNode.Items.Filter = null;
            treeNode.IsExpanded = false;
        }

        // Clear filters if text is empty.
        if (string.IsNullOrEmpty(familyName))
            return;

        // Every space-separated token must appear in the name, in any order; for example "wall
        // ext" matches "Exterior Wall". Double spaces give empty tokens, which match everything.
        var tokens = familyName.Split(' ')
            .Select(s => s.ToLower())
            .ToArray();

        bool Matches(string keyword)
        {
            var normalized = keyword?.ToLower() ?? string.Empty;
            return tokens.All(t => normalized.Contains(t));
        }

        // Whether match has been found, used to highlight found
        var foundAny = ItemsSource.Any(f => Matches(f.FamilyName));

        // Family names are searched first. Type titles are searched only when no family name
        // matches, and then the families holding a match are expanded.
        if (foundAny)
        {
            TreeViewElementTypes.Items.Filter = item => Matches((item as TreeNode)?.Title);
        }
        else
        {
            TreeViewElementTypes.Items.Filter = treeNode =>
            {
                var node = treeNode as TreeNode;
                // The filter delegate also sets IsExpanded as a side effect, so that matching
                // families open while the view is filtered.
                foreach (TreeNode item in node!.Items)
                {
                    if (Matches(item.Title))
                        return node.IsExpanded = true;
                }
                return node.IsExpanded = false;
            };
            
            foreach (TreeNode treeNode in TreeViewElementTypes.Items)
            {
                treeNode.Items.Filter = item => Matches((item as TreeNode)?.Title);
            }
        }
    }

    private void ButtonRevert_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        foreach (TreeNode item in TreeViewElementTypes.Items)
        {
            // Invert each treenode's IsChecked property.
            // If none of its child elements are checked IsChecked returns false. If
            // one or more, but not all child TreeNode elements are checked IsChecked returns null.
            // If all elements are checked, IsChecked = true

            if (item.IsChecked == null)
            {
                foreach (TreeNode child in item.Items)
                    child.IsChecked = !(child.IsChecked ?? false);
            }
            else
                item.IsChecked = !item.IsChecked.Value;
        }
    }

    /// <summary>
    /// Check's whether all leave nodes are checked.
    /// </summary>
    /// <returns>True if all node's are checked</returns>
    private bool AllTypesAreChecked()
    {
        // A family with a null state counts as not checked, so one partly checked family makes
        // this false.
        var check = true;
        foreach (TreeNode item in TreeViewElementTypes.Items)
            check &= item.IsChecked ?? false;

        return check;
    }

    /// <summary>
    /// Pick element types from a view using a element type picker
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ButtonPickFromView_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        // Uncheck all items if the user confirms
        if (AllTypesAreChecked())
        {
            // Clearing happens only when every type is checked, so that the picked types are not
            // lost among an all-checked list. Otherwise the pick adds to the existing checks.
            if (_messageBoxService.Show(Properties.Resources.ClearSelectionMessage, Properties.Resources.ClearSelectionCaption,
                    Properties.Resources.OKButtonTitle, SettingErrors.ErrorLevel.Info) == true)
                SetItemsCheckState(false);
        }

        // Returns types in selection of the category for the user's selected elements.
        var types = SelectionFilter?.SelectTypes(_typesCategory);
        if (types == null || !types.Any())
            return;

        // Get the element's over which to iterate from the tree's item's source
        foreach (TreeNode node in TreeViewElementTypes.Items)
        {
            foreach (TreeNode type in node.Items)
            {
                // Picking only ever sets types to checked and never unchecks types that were not
                // picked.
                var isSelected = types.Any(t => type.Equal(t) ?? false);
                
                if (isSelected)
                    type.IsChecked = true;
            }
        }
    }
}
