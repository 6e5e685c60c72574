// Stand-in for Revit's Autodesk.Revit.DB.OpenOptions: options of opening a model.
namespace Autodesk.Revit.DB
{
    public class OpenOptions
    {
    }
}
