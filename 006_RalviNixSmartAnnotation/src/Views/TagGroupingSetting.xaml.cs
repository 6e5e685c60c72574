/*
 * A user control that presents TagGroupingMode as two radio buttons with a preview image, exposing
 * the choice as the bindable SelectedValue. Changing SelectedValue checks the matching button. The
 * button-checked handler swaps the image according to the button's Tag, then rereads the buttons
 * to update SelectedValue.
 */
using System.Windows;
using System.Windows.Controls;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;

namespace RalviNix.SmartAnnotation.Views;

public partial class TagGroupingSetting : UserControl
{
  public static readonly DependencyProperty SelectedValueDependencyProperty =
    DependencyProperty.Register(
      nameof(SelectedValue),
      typeof(TagGroupingMode),
      typeof(TagGroupingSetting),
      new PropertyMetadata(TagGroupingMode.Activated, SetSelectedValue));

  public TagGroupingMode SelectedValue
  {
    get => (TagGroupingMode)GetValue(SelectedValueDependencyProperty);
    set => SetValue(SelectedValueDependencyProperty, value);
  }

  public TagGroupingSetting()
  {
    InitializeComponent();
  }

  private static void SetSelectedValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var setting = d as TagGroupingSetting;
    var alignmentMode = (TagGroupingMode)e.NewValue;

    setting.RadioButtonTagGroupingDeactivated.IsChecked = alignmentMode == TagGroupingMode.Deactivated;
    setting.RadioButtonTagGroupingActivated.IsChecked = alignmentMode == TagGroupingMode.Activated;
  }

  /// <summary>
  /// A sender with no string Tag is ignored entirely, so SelectedValue is not updated. A Tag other
  /// than "Stacked" or "Separated" keeps the current image but still updates the value.
  /// </summary>
  private void RadioButtonTagGrouping_OnChecked(object sender, RoutedEventArgs e)
  {
    var btn = sender as RadioButton;
    var tag = btn?.Tag as string;
    if (string.IsNullOrEmpty(tag)) return;

    if (tag == "Stacked")
      ImageGroup.Source = Images.ConvertBitmapSource("StackedTags.PNG");
    else if (tag == "Separated")
      ImageGroup.Source = Images.ConvertBitmapSource("SeparatedTags.PNG");

    SelectedValue = GetGroupingMode();
  }


  /// <summary>
  /// Only the Deactivated button is read, so any other state, including neither button checked,
  /// counts as Activated.
  /// </summary>
  private TagGroupingMode GetGroupingMode()
  {
    return RadioButtonTagGroupingDeactivated.IsChecked == true ? TagGroupingMode.Deactivated : TagGroupingMode.Activated;
  }
  /// <summary>
  /// A null mode is treated like Activated and checks the Activated button.
  /// </summary>
  public void SetGroupingMode(TagGroupingMode? mode)
  {
    if(mode == TagGroupingMode.Deactivated)
      RadioButtonTagGroupingDeactivated.IsChecked = true;
    else
      RadioButtonTagGroupingActivated.IsChecked = true;
  }
}
