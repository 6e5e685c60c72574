/*
 * Code-behind that only loads the control's XAML markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace RalviNix.SmartAnnotation.Views;

public partial class SuccessSymbol : UserControl
{
  public SuccessSymbol()
  {
    InitializeComponent();
  }
}
