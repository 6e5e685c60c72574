/*
 * Read-only application metadata: internal and display names, large, medium and small icons, a
 * help URL with its icons, about icons, a beta flag, the plugin version as NuGetVersion and the
 * Revit version string.
 */
using System.Windows.Media.Imaging;

using NuGet.Versioning;

namespace RalviNix.Revit.CompositeApplication.Common.Services;

public interface IApplicationInfo
{
    string Name { get; }

    string DisplayName { get; }

    BitmapImage LargeIcon { get; }

    BitmapImage MediumIcon { get; }

    BitmapImage SmallIcon { get; }

    string HelpUrl { get; }

    BitmapImage HelpSmallIcon { get; }

    BitmapImage HelpLargeIcon { get; }

    BitmapImage AboutSmallIcon { get; }

    BitmapImage AboutLargeIcon { get; }

    bool IsBeta { get; }

    NuGetVersion PluginVersion { get; }

    string RevitVersion { get; }
}
