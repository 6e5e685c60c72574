/*
 * Supplies the Revit version string and the share, app, logs and packages directory paths.
 */
namespace RalviNix.Revit.ApplicationLoader.Common;

public interface IApplicationPath
{
    string RevitVersion { get; }

    string ShareDirectory { get; }

    string AppDirectory { get; }

    string LogsDirectory { get; }

    string PackagesDirectory { get; }
}
