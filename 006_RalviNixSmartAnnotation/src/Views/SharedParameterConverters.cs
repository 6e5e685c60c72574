/*
 * WPF multi-value converters that decide whether a parameter entry can be picked for a row, and
 * what tooltip explains why not. Each takes the entry, the current row and a map from parameter
 * name to the rows using it, then asks ParameterConflictHelper for another row that binds the same
 * name under a different, non-empty Dimension. If such a row is found, the entry is disabled and
 * gets a tooltip naming that Dimension. If none is found, the entry is enabled and has no tooltip.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Animation;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using RalviNix.SmartAnnotation.ViewModels;
using Brushes = System.Windows.Media.Brushes;
using MessageBox = System.Windows.MessageBox;

namespace RalviNix.SmartAnnotation.Views;

internal static class ParameterConflictHelper
{
  /// <summary>
  /// Returns the first row listed under the name that is not the current row and has a non-empty
  /// Dimension different from the current row's. Rows sharing the current Dimension never conflict.
  /// A null or empty name, or "&lt;Default&gt;", always returns null. Example: "Width" maps to rows
  /// with Dimensions "A" and "B" and the current row is "A", so the "B" row is returned.
  /// </summary>
  public static FabricationSharedParameterViewModel? GetBoundParameter(
    string paramName,
    FabricationSharedParameterViewModel currentRow,
    IReadOnlyDictionary<string, IReadOnlyList<FabricationSharedParameterViewModel>> usageMap)
  {
    if (string.IsNullOrEmpty(paramName) || paramName == "<Default>") return null;
    if (!usageMap.TryGetValue(paramName, out var rows)) return null;
    return rows.FirstOrDefault(r => r != currentRow && r.Dimension != currentRow.Dimension && !string.IsNullOrEmpty(r.Dimension));
  }

  /// <summary>
  /// Uses the same rule as the map overload, but matches ParameterName itself while scanning every
  /// row.
  /// </summary>
  public static FabricationSharedParameterViewModel? GetBoundParameter(
    string paramName,
    FabricationSharedParameterViewModel currentRow,
    IEnumerable<FabricationSharedParameterViewModel> allRows)
  {
    if (string.IsNullOrEmpty(paramName) || paramName == "<Default>") return null;
    return allRows.FirstOrDefault(r => r != currentRow && r.ParameterName == paramName && r.Dimension != currentRow.Dimension && !string.IsNullOrEmpty(r.Dimension));
  }
}

public class ParameterEnabledConverter : IMultiValueConverter
{
  public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
  {
    // values: [0] = Parameter, [1] = ParameterViewModel, [2] = UsageMap
    if (values.Length < 3 || values[0] is not ParameterFileEntry entry || values[1] is not FabricationSharedParameterViewModel currentRow || values[2] is not IReadOnlyDictionary<string, IReadOnlyList<FabricationSharedParameterViewModel>> usageMap)
      return true;
    // Group headers are always disabled, while missing or mistyped inputs above leave the entry
    // enabled.
    if (entry.IsGroupHeader) return false;
    var conflict = ParameterConflictHelper.GetBoundParameter(entry.Name, currentRow, usageMap);
    return conflict == null; // Disabled if bound to another dimension
  }
  public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
}

public class ParameterTooltipConverter : IMultiValueConverter
{
  public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
  {
    // values: [0] = Parameter, [1] = ParameterViewModel, [2] = UsageMap
    if (values.Length < 3 || values[0] is not ParameterFileEntry entry || entry.IsGroupHeader || values[1] is not FabricationSharedParameterViewModel currentRow || values[2] is not IReadOnlyDictionary<string, IReadOnlyList<FabricationSharedParameterViewModel>> usageMap)
      return null;
    var conflict = ParameterConflictHelper.GetBoundParameter(entry.Name, currentRow, usageMap);
    // Null means no tooltip, both when there is no conflict and for bad inputs.
    return conflict != null ? $"This parameter is already bound to the '{conflict.Dimension}' dimension." : null;
  }
  public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
