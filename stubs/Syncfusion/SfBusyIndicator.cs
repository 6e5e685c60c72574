// Stand-in for Syncfusion.Windows.Controls.Notification.SfBusyIndicator: a content control holding its busy-animation properties.
using System.Windows.Controls;

namespace Syncfusion.Windows.Controls.Notification
{
    public class SfBusyIndicator : ContentControl
    {
        public AnimationTypes AnimationType { get; set; }
        public double ViewboxWidth { get; set; }
        public double ViewboxHeight { get; set; }
        public object BusyContent { get; set; }
    }
}
