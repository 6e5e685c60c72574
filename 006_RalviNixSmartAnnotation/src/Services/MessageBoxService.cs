/*
 * Shows a modal message dialog through CustomMessageBox and returns the user's answer, but in
 * silent mode only logs the message and shows nothing.
 */
using System.Windows;

using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.Exceptions.SettingErrors;
using RalviNix.SmartAnnotation.Views;

using Serilog;

namespace RalviNix.SmartAnnotation.Services;

public class MessageBoxService : IMessageBoxService
{
    public bool? Show(string message, string caption, string action, ErrorLevel level)
    {
        if (FeatureFlags.SilentMode)
        {
            RevitApplication.Logger.Information("{Message}", message);
            // Null here means no dialog was shown, so callers must not read it as a yes or no.
            return null;
        }

        return CustomMessageBox.ShowDialog(message, caption, action, level);
    }
}
