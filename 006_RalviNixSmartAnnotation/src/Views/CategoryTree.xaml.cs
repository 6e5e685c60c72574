/*
 * Tree control that groups family types under category nodes and lets the user filter, check and
 * reset them. BindFamilyTypes keeps the given list and builds one sorted node per category. That
 * same stored list later feeds GetSelectedFamilyTypesList and decides how FilterTypes searches.
 * FilterTypes works only through collection-view filters on the category and type nodes, so no
 * node is ever removed. The check helpers walk the category nodes and pass values down through
 * TreeNode methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using RalviNix.SmartAnnotation.ViewModels;
using RalviNix.SmartAnnotation.Models.SettingTemplate;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for CategoryTree.xaml
    /// </summary>
    public partial class CategoryTree : UserControl
    {
        /// <summary>
        /// The list that was last bound; it is null when nothing is bound or after ClearItems runs.
        /// </summary>
        private IEnumerable<FamilyTypeSelectViewModel> _originalFamilyTypesList;

        public CategoryTree()
        {
            InitializeComponent();
        }

        public void BindFamilyTypes(IEnumerable<FamilyTypeSelectViewModel> familyTypeList)
        {
            ClearItems();
            // A null list leaves the tree empty and the stored list null, so
            // GetSelectedFamilyTypesList then returns an empty list.
            if (familyTypeList == null) return;
            _originalFamilyTypesList = familyTypeList;
            InitTree(_originalFamilyTypesList);
        }

        private void InitTree(IEnumerable<FamilyTypeSelectViewModel> familyTypeList, bool expandNodes = false)
        {
            var groupedFamilyTypes = familyTypeList.GroupBy(c => c.CategoryTitle);
            // Categories are sorted by title, and the types inside each category are sorted by
            // title too.
            foreach (var group in groupedFamilyTypes.OrderBy(c => c.Key))
            {
                var treeNode = new TreeNode(group.Key, false);
                foreach (var familyType in group.OrderBy(f => f.Title))
                {
                    treeNode.AddChild(familyType);
                }

                // This is called only after the category holds every one of its types.
                treeNode.SetCheckState();
                if (expandNodes) treeNode.ExpandSubtree();
                TreeView.Items.Add(treeNode);
            }
        }

        public void FilterTypes(string familyName)
        {
            // Each call first drops the old filters and collapses the categories, so a new search
            // never builds on the last one and an empty term shows the full tree.
            TreeView.Items.Filter = null;
            foreach (TreeNode item in TreeView.Items)
            {
                item.Items.Filter = null;
                item.IsExpanded = false;
            }

            if (string.IsNullOrEmpty(familyName)) return;
            // The term is split on spaces, and every token must appear in a title, ignoring case:
            // "door single" matches "Single Flush Door" but not "Double Door".
            var tokens = familyName.Split(' ').Select(s => s.ToLower()).ToArray();

            bool FilterNodes(string keyword)
            {
                var normalized = keyword?.ToLower() ?? string.Empty;
                return tokens.All(t => normalized.Contains(t));
            }

            // If any category title matches, categories are filtered by their own title and all of
            // their types are shown; otherwise a category is kept only when one of its types
            // matches.
            var removeRoot = _originalFamilyTypesList?.Any(f => FilterNodes(f.CategoryTitle)) ?? false;
            if (removeRoot)
            {
                TreeView.Items.Filter = t => FilterNodes((t as TreeNode)?.Title);
            }
            else
            {
                // The predicate also expands each category it keeps and collapses each one it
                // drops, so the matching types are visible at once.
                TreeView.Items.Filter = treeNode =>
                {
                    var node = treeNode as TreeNode;
                    foreach (TreeNode child in node.Items)
                    {
                        if (FilterNodes(child.Title))
                        {
                            node.IsExpanded = true;
                            return true;
                        }
                    }

                    node.IsExpanded = false;
                    return false;
                };
                foreach (TreeNode treeNode in TreeView.Items)
                {
                    // Inside each category, only the matching types remain.
                    treeNode.Items.Filter = t => FilterNodes((t as TreeNode)?.Title);
                }
            }
        }

        public void ClearItems()
        {
            TreeView.Items.Clear();
            _originalFamilyTypesList = null;
        }

        public void CheckAllItems()
        {
            SetAllItems(true);
        }

        public void CheckNoneItems()
        {
            SetAllItems(false);
        }

        private void SetAllItems(bool value)
        {
            foreach (var item in TreeView.Items)
            {
                var treeNode = item as TreeNode;
                treeNode?.SetCheckValue(value);
            }
        }

        public List<FamilyTypeSelectModel> GetSelectedFamilyTypesList()
        {
            // The result is built from the bound list, not from the visible nodes, so types hidden
            // by a filter are still included with their current Selected flag.
            if (_originalFamilyTypesList == null) return new List<FamilyTypeSelectModel>();
            var list = _originalFamilyTypesList.Select(f => new FamilyTypeSelectModel(f, f.Selected));

            return list.ToList();
        }

        public void RevertCheckedItems()
        {
            foreach (var item in TreeView.Items)
            {
                var treeNode = item as TreeNode;
                if (treeNode == null) continue;
                // Inverts each category's check; for a partly checked category each type is inverted.
                if (treeNode.IsChecked == null)
                {
                    foreach (TreeNode child in treeNode.Items)
                        child.IsChecked = !(child.IsChecked ?? false);
                }
                else
                    treeNode.SetCheckValue(!treeNode.IsChecked);
            }
        }

        public void RestoreCheckedItemsToDefault()
        {
            foreach (var item in TreeView.Items)
            {
                var treeNode = item as TreeNode;
                if (treeNode == null) continue;

                // Only type nodes get a reset call; category nodes are not reset directly.
                foreach (TreeNode child in treeNode.Items)
                {
                    child.ResetToDefault();
                }
            }
        }
    }
}
