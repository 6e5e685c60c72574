// Stand-in for Revit's Autodesk.Revit.DB.DocumentValidation: checks what may be done to a document.
namespace Autodesk.Revit.DB
{
    public static class DocumentValidation
    {
        public static bool CanDeleteElement(Document document, ElementId elementId) => document.GetElement(elementId) != null && !document.IsReadOnly;
    }
}
