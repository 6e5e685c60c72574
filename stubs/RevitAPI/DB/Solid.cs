// Stand-in for Revit's Autodesk.Revit.DB.Solid: faces and edges held as given.
namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
        public FaceArray Faces { get; } = new FaceArray();
        public EdgeArray Edges { get; } = new EdgeArray();
        public double Volume { get; set; }

        public BoundingBoxXYZ BoundingBox { get; set; } = new BoundingBoxXYZ();
        public BoundingBoxXYZ GetBoundingBox() => BoundingBox;
    }
}
