// Stand-in for Revit's Autodesk.Revit.DB.CurveLoop: an ordered list of curves.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (var curve in curves)
                loop.Append(curve);
            return loop;
        }

        public int NumberOfCurves() => _curves.Count;

        /// <summary>
        /// Adds without checking that the curve starts where the last one ends, where Revit's
        /// Append throws.
        /// </summary>
        public void Append(Curve curve) => _curves.Add(curve);

        public bool IsOpen() => _curves.Count == 0
            || !_curves[_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(_curves[0].GetEndPoint(0));

        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
