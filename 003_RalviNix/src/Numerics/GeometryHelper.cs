/*
 * Small Revit geometry helpers that return null instead of throwing when the input is too short or
 * has no geometry.
 */
using Autodesk.Revit.DB;
using RalviNix.SchematicTools;

namespace Numerics
{
    internal static class GeometryHelper
    {
        public static Line CreateLine(XYZ start, XYZ end)
        {
            // Points closer together than the application's short-curve tolerance yield null
            // rather than a bound line.
            if (start.DistanceTo(end) <= Application.ShortCurveTolerance) return null;
            return Line.CreateBound(start, end);
        }

        public static Outline GetBoundingOutline(Element element, Transform transform = null)
        {
            var options = new Options();
            GeometryElement geometryElement = element?.get_Geometry(options);

            if (geometryElement == null) return null;
            if (transform != null)
                geometryElement = geometryElement.GetTransformed(transform);
            BoundingBoxXYZ boundingBox = geometryElement.GetBoundingBox();

            if (boundingBox == null) return null;
            return new Outline(boundingBox.Min, boundingBox.Max);
        }
    }
}
