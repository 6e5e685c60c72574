/*
 * Describes a plane by its origin, normal and two in-plane axes, and measures points against it or
 * drops them onto it along the normal.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

public sealed class ViewPlane
{
    public XYZ Origin { get; }
    public XYZ Normal { get; }
    public XYZ XVec { get; }
    public XYZ YVec { get; }
    public ViewPlane(XYZ origin, XYZ normal, XYZ xVec, XYZ yVec)
    {
        Origin = origin;
        Normal = normal;
        XVec = xVec;
        YVec = yVec;
    }

    /// <summary>
    /// Dot product of the normal with p minus the origin; it is a true distance only for a unit
    /// normal. With normal (0,0,1) and origin at z 2, a point at z 5 gives 3.
    /// </summary>
    public double SignedDistanceTo(XYZ p) =>
        Normal.X * (p.X - Origin.X)
        + Normal.Y * (p.Y - Origin.Y)
        + Normal.Z * (p.Z - Origin.Z);

    /// <summary>
    /// Subtracts d times Normal: (1,1,5) on that plane becomes (1,1,2).
    /// </summary>
    public XYZ ProjectOnto(XYZ p)
    {
        double d = SignedDistanceTo(p);
        return new XYZ(
            p.X - d * Normal.X,
            p.Y - d * Normal.Y,
            p.Z - d * Normal.Z);
    }
}
