// Stand-in for Revit's Autodesk.Revit.DB.GeometryElement: the geometry objects an element holds, or only its bounding box.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> _objects;

        public GeometryElement(IEnumerable<GeometryObject> objects = null)
        {
            _objects = objects?.ToList() ?? new List<GeometryObject>();
        }

        public GeometryElement(BoundingBoxXYZ box) : this()
        {
            _box = box;
        }

        private BoundingBoxXYZ _box;

        public BoundingBoxXYZ GetBoundingBox() => _box;

        /// <summary>The geometry moved by a transform; a box becomes the box of its moved corners.</summary>
        public GeometryElement GetTransformed(Transform transform)
        {
            // Only curves move here; Revit's GetTransformed moves every kind of geometry.
            var moved = new GeometryElement(_objects.Select(o => o is Curve c ? c.CreateTransformed(transform) : o));
            if (_box == null)
                return moved;
            var corners = new[] { _box.Min, _box.Max, new XYZ(_box.Min.X, _box.Max.Y, _box.Min.Z), new XYZ(_box.Max.X, _box.Min.Y, _box.Max.Z),
                new XYZ(_box.Min.X, _box.Min.Y, _box.Max.Z), new XYZ(_box.Max.X, _box.Max.Y, _box.Min.Z), new XYZ(_box.Min.X, _box.Max.Y, _box.Max.Z), new XYZ(_box.Max.X, _box.Min.Y, _box.Min.Z) }
                .Select(transform.OfPoint).ToList();
            moved._box = new BoundingBoxXYZ
            {
                Min = new XYZ(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z)),
                Max = new XYZ(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z)),
            };
            return moved;
        }

        public IEnumerator<GeometryObject> GetEnumerator() => _objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
