/*
 * Builds a tree of check boxes, where each node is a TreeViewItem with a check box as its header.
 * A group node made with the public constructor has a plain two-state box and no parent. AddChild
 * adds nodes bound two-way to a type's Selected value. Ticking a node sets all its child nodes to
 * the same value. Any change on a child makes its parent recompute its state from all children:
 * true when all are ticked, false when none are, otherwise indeterminate.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using ViewModelsNS = RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Views
{
    public class TreeNode : TreeViewItem
    {
        private readonly TreeNode _parent;
        private readonly CheckBox _checkBox;
        /// <summary>
        /// Null on group nodes; on child nodes it is the item whose Selected value the check box is
        /// bound to.
        /// </summary>
        private readonly ViewModelsNS.ISelectableType _typeValue;

        public string Title { get; private set; }

        public bool? IsChecked 
        { 
            get => _checkBox.IsChecked;
            set => _checkBox.IsChecked = value;
        }

        public void ResetToDefault()
        {
            // Only types that also expose a default can be reset; otherwise, or when that default
            // is empty, the current state is kept.
            var defaultValue = (_typeValue as ViewModelsNS.ISelectableTypeWithDefaultValue)?.DefaultValue;
            if (!defaultValue.HasValue) return;

            IsChecked = defaultValue;
        }

        /// <summary>
        /// Turned off only while SetCheckValue writes the box, so a value pushed down from a parent
        /// or recomputed from children does not start another parent recompute.
        /// </summary>
        private bool _notifyParent = true;

        public TreeNode(string title, bool highlighted)
        {
            Title = title;

            _checkBox = new CheckBox
            {
                Content = BuildNodeTitle(Title, highlighted)
            };
            _checkBox.Checked += CheckBox_Checked;
            _checkBox.Unchecked += CheckBox_Checked;

            Header = _checkBox;
        }

        private TextBlock BuildNodeTitle(string title, bool highlighted)
        {
            var textBlock = new TextBlock();
            var titleRun = new Run(title);
            textBlock.Inlines.Add(titleRun);

            if (highlighted)
            {
                titleRun.FontWeight = FontWeights.Bold;

                var star = new Run(" ⭐")
                {
                    Foreground = Brushes.Orange
                };

                textBlock.Inlines.Add(star);
            }

            return textBlock;
        }

        private TreeNode(ViewModelsNS.ISelectableType familyType, TreeNode parentNode)
        {
            Title = familyType.Title;
            var highlithed = familyType.Highlighted;

            _checkBox = new CheckBox
            {
                DataContext = familyType,
                Content = BuildNodeTitle(Title, highlithed),
                IsThreeState = true
            };

            _typeValue = familyType;

            // Writes to IsChecked, including those from SetCheckValue, reach the item's Selected
            // value at once through this binding.
            _checkBox.SetBinding(
                CheckBox.IsCheckedProperty,
                new Binding("Selected")
                {
                    Source = familyType,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                }
            );

            _checkBox.Checked += CheckBox_Checked;
            _checkBox.Unchecked += CheckBox_Checked;
            // Only child boxes react to the indeterminate state; group boxes are two-state for
            // clicks but can still be set to null in code.
            _checkBox.Indeterminate += CheckBox_Checked;

            Header = _checkBox;
            _parent = parentNode;
        }

        /// <summary>
        /// Add child node to a tree node
        /// </summary>
        /// <param name="elementType">parameter to be added</param>
        public void AddChild(ViewModelsNS.ISelectableType elementType)
        {
            var node = new TreeNode(elementType, this);
            Items.Add(node);
        }

        /// <summary>
        /// Update the checkbox value according to its children
        /// </summary>
        public void SetCheckState()
        {
            var isAllChecked = true;
            var isAllUnChecked = true;

            foreach (var item in Items)
            {
                if (item is not TreeNode familyTypeNode) continue;
                // Nodes that are not TreeNodes are skipped. Example: children true and false leave
                // both flags false, so the node becomes indeterminate. With no children both flags
                // stay true, and the node is set to true.
                isAllChecked &= familyTypeNode.IsChecked == true;
                isAllUnChecked &= familyTypeNode.IsChecked == false;
            }

            if (isAllChecked) SetCheckValue(true);
            else if (isAllUnChecked) SetCheckValue(false);
            else SetCheckValue(null);
        }

        /// <summary>
        /// Update the checkbox value without notifying its parent node
        /// </summary>
        /// <param name="value">check state of the node</param>
        public void SetCheckValue(bool? value)
        {
            _notifyParent = false;
            IsChecked = value;
            _notifyParent = true;
        }

        public bool? Equal(Models.IElementType type)
        {
            return _typeValue?.Equals(type);
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (_notifyParent)
            {
                _parent?.SetCheckState();
            }

            // An indeterminate state is never pushed down, so children keep their own values.
            if (!IsChecked.HasValue) return;
            foreach (var item in Items)
            {
                if (item is not TreeNode familyTypeNode) continue;
                familyTypeNode.SetCheckValue(IsChecked);
            }
        }
    }
}
