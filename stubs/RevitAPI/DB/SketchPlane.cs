// Stand-in for Revit's Autodesk.Revit.DB.SketchPlane: a sketch plane.
namespace Autodesk.Revit.DB
{
    public class SketchPlane : Element
    {
        public Plane Plane { get; set; }
        public Plane GetPlane() => Plane;
    }
}
