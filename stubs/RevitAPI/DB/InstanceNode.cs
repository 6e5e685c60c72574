// Stand-in for Revit's Autodesk.Revit.DB.InstanceNode: a family instance being exported.
namespace Autodesk.Revit.DB
{
    public class InstanceNode : RenderNode
    {
        public InstanceNode(Transform transform)
        {
            Transform = transform;
        }
        public Transform Transform { get; }
        public Transform GetTransform() => Transform;
    }
}
