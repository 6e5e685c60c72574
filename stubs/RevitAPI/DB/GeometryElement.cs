// Stand-in for Revit's Autodesk.Revit.DB.GeometryElement: the geometry objects an element holds.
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

        public GeometryElement GetTransformed(Transform transform) =>
            new GeometryElement(_objects.Select(o => o is Curve c ? c.CreateTransformed(transform) : o));

        public IEnumerator<GeometryObject> GetEnumerator() => _objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
