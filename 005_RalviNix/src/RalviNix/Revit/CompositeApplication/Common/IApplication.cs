using Autodesk.Revit.DB.Macros;

namespace RalviNix.Revit.CompositeApplication.Common;

/// <remarks>
/// We need a separate interface for Application which applications that can start other applications.
/// </remarks>
public interface IApplication
{
    void Start();

    void Shutdown();
}
