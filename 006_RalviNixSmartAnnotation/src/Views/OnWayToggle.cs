/*
 * A toggle button that a click can check but never uncheck; only setting IsChecked from code
 * clears it.
 */
using System.Windows.Controls.Primitives;

namespace RalviNix.SmartAnnotation.Views
{
    public class OnWayToggle : ToggleButton
    {
        protected override void OnToggle()
        {
            if (IsChecked.GetValueOrDefault()) return;
            base.OnToggle();
        }
    }
}
