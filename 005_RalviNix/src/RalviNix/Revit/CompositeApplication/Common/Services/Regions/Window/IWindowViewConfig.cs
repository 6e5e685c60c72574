/*
 * Window view settings on top of IViewConfig, using WPF types. Most settings are nullable, so each
 * can be left unspecified; Icon and IconUrl offer the icon as an ImageSource or a URL string.
 */
using System.Windows;
using System.Windows.Media;

namespace RalviNix.Revit.CompositeApplication.Common.Services.Regions.Window;

public interface IWindowViewConfig : IViewConfig
{
    double? Height { get; }

    double? Width { get; }

    double? MinHeight { get; }

    double? MaxHeight { get; }

    double? MinWidth { get; }

    double? MaxWidth { get; }

    bool? Topmost { get; }

    ResizeMode? ResizeMode { get; }

    SizeToContent? SizeToContent { get; }

    WindowState? WindowState { get; }

    WindowStyle? WindowStyle { get; }
    
    ImageSource Icon { get; }

    string IconUrl { get; }

    bool? DialogShow { get; }
}
