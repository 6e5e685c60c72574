/*
 * Abstraction over a WPF message box that returns the user's choice.
 */
using System.Windows;

namespace RalviNix.SchematicTools.Views
{
    public interface IMessageBox
    {
        MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage image);
    }
}
