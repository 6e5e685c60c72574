// Stand-in for Revit's Autodesk.Revit.DB.FaceNode: a face being exported.
namespace Autodesk.Revit.DB
{
    public class FaceNode : RenderNode
    {
        public FaceNode(Face face)
        {
            Face = face;
        }
        public Face Face { get; }
        public Face GetFace() => Face;
    }
}
