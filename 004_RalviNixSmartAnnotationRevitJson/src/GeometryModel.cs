/*
 * Collects the line, arc and spline pieces of a shape, with the constructor creating empty lists
 * so pieces can be added at once. SplineModel stores control points, knots and degree with no
 * check that they agree.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class GeometryModel
    {
        public GeometryModel()
        {
            Lines = new List<LineModel>();
            Arcs = new List<ArcModel>();
            Splines = new List<SplineModel>();
        }
        public List<LineModel> Lines { get; set; }
        public List<ArcModel> Arcs { get; set; }
        public List<SplineModel> Splines { get; set; }
    }
    public class SplineModel
    {
        public List<XYZModel> ControlPoints { get; set; }
        public List<double> Knots { get; set; }
        public int Degree { get; set; }
    }
}
