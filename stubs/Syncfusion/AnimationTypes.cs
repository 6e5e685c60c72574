// Stand-in for Syncfusion.Windows.Controls.Notification.AnimationTypes: the busy animation the XAML names.
namespace Syncfusion.Windows.Controls.Notification
{
    public enum AnimationTypes
    {
        DoubleBounce
    }
}
