using System;

namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions.Window;

/// <summary>
/// Defines a common contract for retrieving dialog window results.
/// </summary>
/// <remarks>
/// This interface abstracts away differences between Windows Forms and WPF dialog result handling,
/// allowing callers to retrieve results in a consistent way regardless of dialog type.
/// Typically implemented by view models or controllers that support modal dialogs.
/// </remarks>
public interface IWindowRegionDialogResult
{
    /// <summary>
    /// Changed lets listeners react when DialogResult is set from a view model.
    /// </summary>
    event EventHandler? Changed;

    /// <summary>
    /// This matches WPF's Window.DialogResult: null means no result yet, and true or false is the
    /// outcome.
    /// </summary>
    bool? DialogResult { get; set; }
}
