/*
 * Plane helpers for signed distance and projection. For origin (0,0,0), normal (0,0,1) and point
 * (2,3,5): distance 5, projection (2,3,0).
 */
namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities;

using Autodesk.Revit.DB;

public static class GeometryExtensions
{
    public static double SignedDistanceTo(this Plane plane, XYZ p)
    {
        var v = p - plane.Origin;
        return plane.Normal.DotProduct(v);
    }

    public static XYZ ProjectOnto(this Plane plane, XYZ p)
    {
        double d = plane.SignedDistanceTo(p);
        var q = p - (d * plane.Normal);
        return q;
    }
}
