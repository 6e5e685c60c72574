// Stand-in for Revit's Autodesk.Revit.DB.ModelCurve: a line drawn in the model on a sketch plane.
namespace Autodesk.Revit.DB
{
    public class ModelCurve : Element
    {
        public Curve GeometryCurve { get; set; }
        public SketchPlane SketchPlane { get; set; }
    }
}
