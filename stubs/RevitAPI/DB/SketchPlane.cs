// Stand-in for Revit's Autodesk.Revit.DB.SketchPlane: a plane kept in the document for model curves.
namespace Autodesk.Revit.DB
{
    public class SketchPlane : Element
    {
        private Plane _plane;

        public Plane GetPlane() => _plane;

        public static SketchPlane Create(Document document, Plane plane) => document.Add(new SketchPlane { _plane = plane });
    }
}
