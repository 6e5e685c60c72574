/*
 * Holds a two-point line with its unit direction and an origin that defaults to the start point;
 * coincident points leave Direction null and IsValid false.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models.DimensionReference;

internal class ProjectedLine
{
    public ProjectedLine(XYZ startPoint, XYZ endPoint, XYZ origin)
    {
        Points = new List<XYZ> { startPoint, endPoint };
        var direction = endPoint - startPoint;
        Direction = direction.IsZeroLength() ? null : direction.Normalize();
        Origin = origin;
    }

    public ProjectedLine(XYZ startPoint, XYZ endPoint) : this(startPoint, endPoint, startPoint)
    {

    }

    public XYZ Origin { get; }
    public XYZ Direction { get; }
    public IList<XYZ> Points { get; }
    public bool IsValid => Direction is not null;
}
