/*
 * Shows a modal message box whose caption, message, OK button label and level symbol are filled in
 * by the static ShowDialog before the window opens. The constructor is private, so ShowDialog is
 * the only entry point; it returns true for OK and false for Cancel. When the window loads, its
 * height is recomputed from the measured message text, so a longer message gets a taller window.
 */
using System;
using System.Windows;
using RalviNix.SmartAnnotation.Exceptions.SettingErrors;

namespace RalviNix.SmartAnnotation.Views
{
    /// <summary>
    /// Interaction logic for CustomMessageBox.xaml
    /// </summary>
    public partial class CustomMessageBox : Window
    {
        private const int DefaultMargin = 60;

        private CustomMessageBox()
        {
            InitializeComponent();
        }

        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        public static bool? ShowDialog(string message, string caption, string action, ErrorLevel level)
        {
            CustomMessageBox messageBox = new CustomMessageBox();
            messageBox.Title = caption;
            messageBox.SymbolContainer.Child = GetSymbol(level);
            messageBox.TextBlockMessage.Text = message;
            messageBox.ButtonOk.Content = action;

            return messageBox.ShowDialog();
        }

        /// <summary>
        /// Maps each of the three levels to its own symbol element. Any other value throws
        /// ArgumentOutOfRangeException, so ShowDialog fails before the window is shown.
        /// </summary>
        private static UIElement GetSymbol(ErrorLevel level)
        {
            switch (level)
            {
                case ErrorLevel.Info:
                    return new InfoSymbol();
                case ErrorLevel.Warning:
                    return new WarningSymbol();
                case ErrorLevel.Error:
                    return new ErrorSymbol();
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }
        }

        private void CustomMessageBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            int messageHeight = (int)OtherImportantFunctionalities.UiUtility.MeasureString(TextBlockMessage, TextBlockMessage.Text).Height;
            // Height is the button row height, plus the text block's top and bottom margins, plus
            // DefaultMargin, plus the truncated text height. For example, 40 + 10 + 10 + 60 + 36 =
            // 156.
            Height = RowButtons.Height.Value + TextBlockMessage.Margin.Bottom + TextBlockMessage.Margin.Top + (DefaultMargin + messageHeight);
        }
    }
}
