// Stand-in for Revit's Autodesk.Revit.DB.ElementType: a type element.
namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        public string FamilyName { get; set; } = string.Empty;
    }
}
