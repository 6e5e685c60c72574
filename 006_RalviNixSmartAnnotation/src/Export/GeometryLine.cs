/*
 * Wraps a straight line that has been moved into model coordinates, together with the Reference
 * used to dimension it. The untransformed line is kept as well, so endpoint references can still
 * be taken from the original geometry.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Export
{
    class GeometryLine
    {
        private readonly Line OriginLine;
        public readonly Line Line;

        public GeometryLine(Line line, Autodesk.Revit.DB.Transform instanceTransform, Reference reference)
        {
            OriginLine = line;
            // CreateTransformed moves the line into model coordinates. Every getter below reads
            // this transformed copy.
            Line = line.CreateTransformed(instanceTransform) as Line;
            Reference = reference;
        }

        public GeometryLine(Line line, Autodesk.Revit.DB.Transform instanceTransform)
         : this(line, instanceTransform, line.Reference) { }

        public Reference Reference { get; }
        public XYZ Direction => Line.Direction;
        public XYZ Origin => Line.Origin;
        /// <summary>
        /// With normalized parameters, 0.5 gives the midpoint of the bound line.
        /// </summary>
        public XYZ CenterPoint => Line.Evaluate(0.5, true);

        internal Autodesk.Revit.DB.XYZ Project(Autodesk.Revit.DB.XYZ point)
        {
            return Line.Project(point).XYZPoint;
        }

        internal IList<Autodesk.Revit.DB.XYZ> Tessellate()
        {
            return Line.Tessellate();
        }

        /// <summary>
        /// Picks the endpoint nearest the viewer by comparing each endpoint's dot product with
        /// ViewDirection. With ViewDirection (0,0,1) and end heights 3 and 5, endpoint 1 is chosen,
        /// and a tie also picks endpoint 1.
        /// </summary>
        internal GeometryPoint GetTopPoint(View view)
        {
            var point1 = Line.GetEndPoint(0);
            var point2 = Line.GetEndPoint(1);
            var point1Z = point1.DotProduct(view.ViewDirection);
            var point2Z = point2.DotProduct(view.ViewDirection);

            var p = point1Z > point2Z ? point1 : point2;
            // The identity transform is used because p is already in model coordinates. The
            // endpoint index is found on the transformed line and then used to read the reference
            // from OriginLine.
            return new GeometryPoint(p, Transform.Identity, OriginLine.GetEndPointReference(Line.GetEndPoint(0).IsAlmostEqualTo(p) ? 0 : 1));
        }
    }
}
