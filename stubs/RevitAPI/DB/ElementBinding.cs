// Stand-in for Revit's Autodesk.Revit.DB.ElementBinding: how a parameter is bound to categories.
namespace Autodesk.Revit.DB
{
    public class ElementBinding : Binding
    {
        public CategorySet Categories { get; set; } = new CategorySet();
    }
}
