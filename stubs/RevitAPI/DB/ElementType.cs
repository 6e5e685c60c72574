// Stand-in for Revit's Autodesk.Revit.DB.ElementType: an element type; its family name held as given.
namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        public string FamilyName { get; set; } = string.Empty;
    }
}
