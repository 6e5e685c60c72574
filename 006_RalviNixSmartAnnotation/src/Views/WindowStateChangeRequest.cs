using System.Windows;

namespace RalviNix.SmartAnnotation.Views;

/// <summary>
/// Delegate for requesting the view to open / close / collapse
/// </summary>
/// <param name="RequestedState">Requested state</param>
public delegate void WindowStateChangeRequest(WindowState RequestedState);
