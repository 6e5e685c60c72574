/*
 * Holds a point in model coordinates together with the Reference used to annotate it, applying the
 * given transform once at construction.
 */
namespace RalviNix.SmartAnnotation.Export
{
    class GeometryPoint
    {
        public Autodesk.Revit.DB.XYZ Coord { get; }
        public Autodesk.Revit.DB.Reference Reference { get; }

        public GeometryPoint(Autodesk.Revit.DB.Point point, Autodesk.Revit.DB.Transform transform)
        {
            Coord = transform.OfPoint(point.Coord);
            Reference = point.Reference;
        }

        public GeometryPoint(Autodesk.Revit.DB.XYZ pointLocation, Autodesk.Revit.DB.Transform transform, Autodesk.Revit.DB.Reference reference)
        {
            Coord = transform.OfPoint(pointLocation);
            Reference = reference;
        }
    }
}
