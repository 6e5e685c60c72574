// Stand-in for Revit's Autodesk.Revit.DB.ViewSection: a section or elevation view.
namespace Autodesk.Revit.DB
{
    public class ViewSection : View
    {

    }
}
