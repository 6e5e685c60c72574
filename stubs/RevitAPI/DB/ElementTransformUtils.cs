// Stand-in for Revit's Autodesk.Revit.DB.ElementTransformUtils: moves, rotates and copies elements.
namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementId, XYZ translation)
        {
            var element = document.GetElement(elementId);
            Move(element, Transform.CreateTranslation(translation));
            document.Record($"Element moved: {elementId}");
        }
        public static void RotateElement(Document document, ElementId elementId, Line axis, double angle)
        {
            var element = document.GetElement(elementId);
            Move(element, Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
            document.Record($"Element rotated: {elementId}");
        }
        /// <summary>
        /// Only name, category, type, owner view and location are carried over here, with no
        /// parameters or geometry; Revit copies the whole element.
        /// </summary>
        public static ICollection<ElementId> CopyElement(Document document, ElementId elementId, XYZ translation)
        {
            var source = document.GetElement(elementId);
            var copy = (Element)Activator.CreateInstance(source.GetType());
            copy.Name = source.Name;
            copy.Category = source.Category;
            copy.TypeId = source.TypeId;
            copy.OwnerViewId = source.OwnerViewId;
            copy.Location = source.Location;
            document.Add(copy);
            Move(copy, Transform.CreateTranslation(translation));
            return new List<ElementId> { copy.Id };
        }
        /// <summary>
        /// This moves only tags, dimensions, text elements and point or curve locations, leaving
        /// other elements unchanged; Revit moves any movable element.
        /// </summary>
        private static void Move(Element element, Transform transform)
        {
            switch (element)
            {
                case IndependentTag tag:
                    tag.TagHeadPosition = transform.OfPoint(tag.TagHeadPosition);
                    break;
                case Dimension dimension:
                    dimension.Origin = transform.OfPoint(dimension.Origin);
                    dimension.TextPosition = transform.OfPoint(dimension.TextPosition);
                    if (dimension.Curve != null)
                        dimension.Curve = dimension.Curve.CreateTransformed(transform);
                    break;
                case TextElement text:
                    text.Coord = transform.OfPoint(text.Coord);
                    break;
            }
            switch (element.Location)
            {
                case LocationPoint point:
                    element.Location = new LocationPoint(transform.OfPoint(point.Point), point.Rotation);
                    break;
                case LocationCurve curve:
                    element.Location = new LocationCurve(curve.Curve.CreateTransformed(transform));
                    break;
            }
        }
    }
}
