// Stand-in for Revit's Autodesk.Revit.DB.ViewDrafting: a drafting view.
namespace Autodesk.Revit.DB
{
    public class ViewDrafting : View
    {

    }
}
