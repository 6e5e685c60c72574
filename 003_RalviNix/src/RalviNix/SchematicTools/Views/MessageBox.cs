using System.Windows;

namespace RalviNix.SchematicTools.Views
{
    /// <summary>
    /// Messages shown in a WPF message box.
    /// </summary>
    public class MessageBox : IMessageBox
    {
        public MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage image) =>
            System.Windows.MessageBox.Show(message, caption, button, image);
    }
}
