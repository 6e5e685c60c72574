// Stand-in for Revit's Autodesk.Revit.DB.GeometryElement: an element's geometry, reduced to its bounding box.
namespace Autodesk.Revit.DB
{
    public class GeometryElement
    {
        public GeometryElement(BoundingBoxXYZ box)
        {
            Box = box;
        }

        public BoundingBoxXYZ Box { get; }

        public BoundingBoxXYZ GetBoundingBox() => Box;

        /// <summary>The geometry moved by a transform; its box is the box of the moved corners.</summary>
        public GeometryElement GetTransformed(Transform transform)
        {
            var corners = new[] { Box.Min, Box.Max, new XYZ(Box.Min.X, Box.Max.Y, Box.Min.Z), new XYZ(Box.Max.X, Box.Min.Y, Box.Max.Z),
                new XYZ(Box.Min.X, Box.Min.Y, Box.Max.Z), new XYZ(Box.Max.X, Box.Max.Y, Box.Min.Z), new XYZ(Box.Min.X, Box.Max.Y, Box.Max.Z), new XYZ(Box.Max.X, Box.Min.Y, Box.Min.Z) }
                .Select(transform.OfPoint).ToList();
            return new GeometryElement(new BoundingBoxXYZ
            {
                Min = new XYZ(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z)),
                Max = new XYZ(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z)),
            });
        }
    }
}
