// Stand-in for Revit's Autodesk.Revit.DB.LinkNode: a linked model being exported.
namespace Autodesk.Revit.DB
{
    public class LinkNode : RenderNode
    {
        public LinkNode(Document document, Transform transform)
        {
            Document = document;
            Transform = transform;
        }
        public Document Document { get; }
        public Transform Transform { get; }
        public Transform GetTransform() => Transform;
    }
}
