/*
 * A user control that shows a TagAlignmentMode as three radio buttons, kept in step with the
 * bindable SelectedValue. Changing SelectedValue checks the matching button through the change
 * callback, and a checked button writes its mode back to SelectedValue.
 */
using System.Windows;
using System.Windows.Controls;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Views;

public partial class TagAlignmentSetting : UserControl
{
  public static readonly DependencyProperty SelectedValueDependencyProperty =
    DependencyProperty.Register(
      nameof(SelectedValue),
      typeof(TagAlignmentMode),
      typeof(TagAlignmentSetting),
      new PropertyMetadata(TagAlignmentMode.Auto, SetSelectedValue));

  public TagAlignmentMode SelectedValue
  {
    get => (TagAlignmentMode)GetValue(SelectedValueDependencyProperty);
    set => SetValue(SelectedValueDependencyProperty, value);
  }

  /// <summary>
  /// Leaves exactly one button checked. It runs only when the value changes, so the default Auto
  /// does not invoke it.
  /// </summary>
  private static void SetSelectedValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var setting = d as TagAlignmentSetting;
    var alignmentMode = (TagAlignmentMode)e.NewValue;

    setting.RadioButtonStrictTagAlignment.IsChecked = alignmentMode == TagAlignmentMode.Strict;
    setting.RadioButtonRelaxTagAlignment.IsChecked = alignmentMode == TagAlignmentMode.Relax;
    setting.RadioButtonAutoTagAlignment.IsChecked = alignmentMode == TagAlignmentMode.Auto;
  }

  public TagAlignmentSetting()
  {
    InitializeComponent();
  }

  /// <summary>
  /// Setting SelectedValue here reruns SetSelectedValue, which re-applies the same check state, so
  /// the two stay consistent without further changes.
  /// </summary>
  private void RadioButtonTagAlignment_OnChecked(object sender, RoutedEventArgs e)
  {
    if (sender == RadioButtonStrictTagAlignment) SelectedValue = TagAlignmentMode.Strict;
    else if (sender == RadioButtonRelaxTagAlignment) SelectedValue = TagAlignmentMode.Relax;
    else if (sender == RadioButtonAutoTagAlignment) SelectedValue = TagAlignmentMode.Auto;
  }
}
