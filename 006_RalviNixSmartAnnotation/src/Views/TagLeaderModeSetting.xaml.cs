/*
 * A user control offering TagLeaderMode as three toggle buttons in PanelButtons that act as one
 * exclusive group, with SelectedValue as the bindable result. Checking a button unchecks the
 * others and recomputes SelectedValue. Changing SelectedValue checks the matching button. When
 * AllowSelectLeaderMode is false, only the button for the current mode stays enabled, so the mode
 * is shown but cannot be changed.
 */
using System.Windows;
using System.Windows.Controls;
using RalviNix.SmartAnnotation.Models;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;

namespace RalviNix.SmartAnnotation.Views;

public partial class TagLeaderModeSetting : UserControl
{
  public static readonly DependencyProperty AllowSelectLeaderModeDependencyProperty =
    DependencyProperty.Register(
      nameof(AllowSelectLeaderMode),
      typeof(bool),
      typeof(TagLeaderModeSetting),
      new PropertyMetadata(true, SetIsAuto));

  public static readonly DependencyProperty SelectedValueDependencyProperty =
    DependencyProperty.Register(
      nameof(SelectedValue),
      typeof(TagLeaderMode),
      typeof(TagLeaderModeSetting),
      new PropertyMetadata(TagLeaderMode.Auto, SetSelectedValue));

  public bool AllowSelectLeaderMode
  {
    get => (bool)GetValue(AllowSelectLeaderModeDependencyProperty);
    set => SetValue(AllowSelectLeaderModeDependencyProperty, value);
  }

  public TagLeaderMode SelectedValue
  {
    get => (TagLeaderMode)GetValue(SelectedValueDependencyProperty);
    set => SetValue(SelectedValueDependencyProperty, value);
  }

  private static void SetSelectedValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var setting = d as TagLeaderModeSetting;
    var leaderMode = (TagLeaderMode)e.NewValue;

    setting.ButtonAuto.IsChecked = leaderMode == TagLeaderMode.Auto;
    setting.ButtonAlways.IsChecked = leaderMode == TagLeaderMode.Always;
    setting.ButtonOff.IsChecked = leaderMode == TagLeaderMode.Off;

    // While selection is locked, enabling follows the new value, so the single enabled button
    // moves with it.
    if (!setting.AllowSelectLeaderMode)
    {
      setting.ButtonAuto.IsEnabled = leaderMode == TagLeaderMode.Auto;
      setting.ButtonAlways.IsEnabled = leaderMode == TagLeaderMode.Always;
      setting.ButtonOff.IsEnabled = leaderMode == TagLeaderMode.Off;
    }
  }

  /// <summary>
  /// If selection is allowed, all buttons are enabled. Otherwise all are disabled and the one
  /// matching SelectedValue is re-enabled, with any value other than Auto or Always falling back to
  /// the Off button. The callback runs only on change, so the default true does nothing.
  /// </summary>
  private static void SetIsAuto(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var setting = d as TagLeaderModeSetting;
    var isAuto = (bool)e.NewValue;

    setting.ButtonAuto.IsEnabled = isAuto;
    setting.ButtonAlways.IsEnabled = isAuto;
    setting.ButtonOff.IsEnabled = isAuto;

    if (!isAuto)
    {
      switch (setting.SelectedValue)
      {
        case TagLeaderMode.Auto:
          setting.ButtonAuto.IsEnabled = true;
          break;
        case TagLeaderMode.Always:
          setting.ButtonAlways.IsEnabled = true;
          break;
        default:
          setting.ButtonOff.IsEnabled = true;
          break;
      }
    }
  }

  public TagLeaderModeSetting()
  {
    InitializeComponent();
    ButtonAuto.Checked += OnCheckChanged;
    ButtonOff.Checked += OnCheckChanged;
    ButtonAlways.Checked += OnCheckChanged;
  }

  private void OnCheckChanged(object sender, RoutedEventArgs e)
  {
    // Only a ToggleButton that has just become checked drives the update.
    if (sender is not ToggleButton control || !control.IsChecked.GetValueOrDefault()) return;
    // Every child of PanelButtons must be a ToggleButton, because the loop casts each one.
    foreach (ToggleButton button in PanelButtons.Children)
      if (button != sender)
        button.IsChecked = false;

    // Auto is the fallback when neither Always nor Off is checked. If both were checked, Off would
    // win because it is tested last.
    var selectedValue = TagLeaderMode.Auto;
    if (ButtonAlways?.IsChecked == true) selectedValue = TagLeaderMode.Always;
    if (ButtonOff?.IsChecked == true) selectedValue = TagLeaderMode.Off;
    SelectedValue = selectedValue;
  }
}
