// Stand-in for Revit's Autodesk.Revit.DB.ElementFilter: a test an element passes or not.
namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter
    {
        public abstract bool PassesFilter(Element element);

        public bool PassesFilter(Document document, ElementId elementId) => PassesFilter(document.GetElement(elementId));
    }
}
