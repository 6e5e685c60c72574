// Stand-in for Revit's Autodesk.Revit.DB.Line: a straight bounded segment.
namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        private readonly XYZ _start;
        private readonly XYZ _end;

        private Line(XYZ start, XYZ end)
        {
            _start = start;
            _end = end;
        }

        public static Line CreateBound(XYZ start, XYZ end) => new Line(start, end);

        public XYZ Direction => (_end - _start).Normalize();
        public XYZ Origin => _start;
        public override double Length => _start.DistanceTo(_end);
        public override XYZ GetEndPoint(int index) => index == 0 ? _start : _end;
        public override XYZ Evaluate(double parameter, bool normalized) =>
            _start + (_end - _start) * (normalized ? parameter : parameter / Math.Max(Length, double.Epsilon));
    }
}
