// Stand-in for Revit's Autodesk.Revit.DB.View: a view element of the document.
namespace Autodesk.Revit.DB
{
    public class View : Element
    {
    }
}
