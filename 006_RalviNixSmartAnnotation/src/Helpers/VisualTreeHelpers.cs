/*
 * Searches the WPF visual tree by type, optionally by name, and finds DataGrid rows and cells by
 * index. Ancestor lookup walks up through parents. Descendant lookups go depth-first and return
 * the first match. Cell lookup chains three steps: the grid's generator gives the row container,
 * FindVisualChild finds the row's DataGridCellsPresenter, and that presenter's generator gives the
 * cell. Each step can yield null when a container or template is not yet in the tree.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace RalviNix.SmartAnnotation.Helpers
{
    public static class VisualTreeHelpers
    {
        public static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            // Begins at the parent, so current itself is never returned even when it is a T;
            // reaching the root without a match returns null.
            current = VisualTreeHelper.GetParent(current);

            while (current != null)
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            return null;
        }
        /// <summary>
        /// Children are visited in index order, each subtree fully before the next sibling.
        /// Example: with children [Border, TextBox "a"] and a TextBox "b" inside the Border, a
        /// search for "a" enters the Border, rejects "b", searches below it, then matches "a".
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName)
   where T : DependencyObject
        {
            // Confirm parent is valid.
            if (parent == null) return null;

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // If the child is not of the request child type child
                T childType = child as T;
                if (childType == null)
                {
                    // recursively drill down the tree
                    foundChild = FindChild<T>(child, childName);

                    // If the child is found, break so we do not overwrite the found child. 
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    // A T that is not a FrameworkElement has no Name to compare, so it never
                    // matches and only its descendants are searched.
                    var frameworkElement = child as FrameworkElement;
                    // If the child's name is set for search
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name
                        foundChild = (T)child;
                        break;
                    }
                    else
                    {
                        // recursively drill down the tree
                        foundChild = FindChild<T>(child, childName);

                        // If the child is found, break so we do not overwrite the found child. 
                        if (foundChild != null) break;
                    }
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    // With no name given, the first T in depth-first order wins and nothing
                    // beneath it is examined.
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// Behaves like the named overload with an empty name: the first T found depth-first is
        /// returned, and a matched T's own children are never searched.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent) where T : DependencyObject
        {
            // Confirm parent is valid.
            if (parent == null) return null;

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // If the child is not of the request child type child
                T childType = child as T;
                if (childType == null)
                {
                    // recursively drill down the tree
                    foundChild = FindChild<T>(child);

                    // If the child is found, break so we do not overwrite the found child. 
                    if (foundChild != null) break;
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }
        /// <summary>
        /// Only upper bounds are checked. An existing row whose container has not been generated
        /// gives null instead of an exception.
        /// </summary>
        public static DataGridCell GetCellByIndices(this DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            if (dataGrid == null) return null;

            if (columnIndex >= dataGrid.Columns.Count)
                throw new IndexOutOfRangeException("Column index out of range");

            if (rowIndex >= dataGrid.Items.Count)
                throw new IndexOutOfRangeException("Row index out of range");

            var row = dataGrid.GetRowByIndex(rowIndex);
            if (row == null) return null;
            return row.GetCellByColumnIndex(dataGrid, columnIndex);
        }

        public static DataGridRow GetRowByIndex(this DataGrid dataGrid, int rowIndex)
        {
            if (dataGrid == null) return null;

            if (rowIndex >= dataGrid.Items.Count)
                throw new IndexOutOfRangeException("Row index out of range");

            // ContainerFromIndex returns null when the row's container has not been generated, for
            // example when virtualization has not created it; casting that null keeps it null.
            return (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
        }

        public static DataGridCell GetCellByColumnIndex(this DataGridRow row, DataGrid dataGrid, int columnIndex)
        {
            if (row == null || dataGrid == null) return null;

            if (columnIndex >= dataGrid.Columns.Count)
                throw new IndexOutOfRangeException("Column index out of range");

            // The presenter is absent until the row's template has been applied, and the
            // null-conditional below then makes the result null.
            var presenter = FindVisualChild<DataGridCellsPresenter>(row);

            return (DataGridCell)presenter?.ItemContainerGenerator.ContainerFromIndex(columnIndex);
        }


        /// <summary>
        /// Passes recursive as true, so GetVisuals stops at the first T and the list stays empty.
        /// </summary>
        public static T FindVisualChild<T>(this Visual parent) where T : Visual
        {
            List<T> foundVisuals = new List<T>();
            return parent.GetVisuals(true, ref foundVisuals);
        }


        /// <summary>
        /// In recursive mode with skipName false, the first non-null child ends the loop. With
        /// skipName set, a match must also carry findName. In non-recursive mode each match is
        /// added to foundVisuals.
        /// </summary>
        private static T GetVisuals<T>(this Visual parent, bool recursive, ref List<T> foundVisuals, bool skipName = false, string findName = "")
            where T : Visual
        {
            T child = null;
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var visual = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = visual as T;

                // A child that is not a T is searched beneath before its next sibling is checked,
                // so matches come in depth-first order.
                if (child == null)
                    child = visual.GetVisuals<T>(recursive, ref foundVisuals);

                if (child != null)
                {
                    if (recursive)
                    {
                        if (skipName)
                        {
                            var frameElement = child as FrameworkElement;
                            if (frameElement != null && frameElement.Name == findName)
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                        foundVisuals.Add(child);
                }
            }
            // child holds the value from the last iteration run: the match after a break, or null
            // when the loop finishes without one.
            return child;
        }
    }
}
