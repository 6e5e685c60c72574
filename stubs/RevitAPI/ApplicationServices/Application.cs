// Stand-in for Revit's Autodesk.Revit.ApplicationServices.Application: the host application.
namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
    }
}
