// Stand-in for Revit's Autodesk.Revit.DB.Macros.ApplicationEntryPoint: declares the namespace that code imports.
namespace Autodesk.Revit.DB.Macros
{
    public class ApplicationEntryPoint
    {
    }
}
