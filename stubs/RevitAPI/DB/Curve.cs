// Stand-in for Revit's Autodesk.Revit.DB.Curve: a bounded curve between two end points.
namespace Autodesk.Revit.DB
{
    public abstract class Curve
    {
        public abstract XYZ GetEndPoint(int index);
        public abstract double Length { get; }
        public abstract XYZ Evaluate(double parameter, bool normalized);
    }
}
