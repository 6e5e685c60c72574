// Stand-in for Revit's Autodesk.Revit.DB.ElementNode: an element being exported (2D contexts).
namespace Autodesk.Revit.DB
{
    public class ElementNode : RenderNode
    {
        public ElementNode(Document document, ElementId elementId)
        {
            Document = document;
            ElementId = elementId;
        }
        public Document Document { get; }
        public ElementId ElementId { get; }
    }
}
