// Stand-in for Revit's Autodesk.Revit.DB.IntersectionResult: a projected or intersection point.
namespace Autodesk.Revit.DB
{
    public class IntersectionResult
    {
        public IntersectionResult(XYZ point, double parameter, double distance)
        {
            XYZPoint = point;
            Parameter = parameter;
            Distance = distance;
        }

        public XYZ XYZPoint { get; }
        public double Parameter { get; }
        public double Distance { get; }
        public UV UVPoint { get; set; }
    }
}
