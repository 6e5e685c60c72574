// Stand-in for Syncfusion.UI.Xaml.Grid.GridHeaderCellControl: a grid header cell, named by a style's TargetType.
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.Grid
{
    public class GridHeaderCellControl : ContentControl
    {
    }
}
