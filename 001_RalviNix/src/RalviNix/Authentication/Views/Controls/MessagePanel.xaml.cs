/*
 * Shows one message element at a time, next to a symbol picked by message severity. ShowMessage
 * calls Clear before filling ChildPanel and ContentHost, so each call replaces the previous
 * message instead of stacking on top of it.
 */
using RalviNix.Authentication.Views.Symbol;
using System.Windows;
using System.Windows.Controls;

namespace RalviNix.Authentication.Views.Controls
{
    /// <summary>
    /// MessagePanel.xaml 的交互逻辑
    /// </summary>
    public partial class MessagePanel : UserControl
    {
        public MessagePanel()
        {
            InitializeComponent();
        }

        public void Clear()
        {
            ChildPanel.Children.Clear();
            ContentHost.Content = null;
        }

        public void ShowMessage(FrameworkElement element, MessageType messageType)
        {
            // Add appends to the children, so without this reset, repeated messages would pile up
            // in ChildPanel.
            Clear();
            ChildPanel.Children.Add(element);

            // Any MessageType other than Info, Warning or Error leaves ContentHost null, because
            // Clear has already emptied it.
            switch (messageType)
            {
                case MessageType.Info:
                    ContentHost.Content = new InfoSymbol();
                    break;
                case MessageType.Warning:
                    ContentHost.Content = new WarningSymbol();
                    break;
                case MessageType.Error:
                    ContentHost.Content = new ErrorSymbol();
                    break;
            }
        }
    }
}
