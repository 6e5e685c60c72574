using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Extensions
{
    public enum BoundingBoxTypes
    {
        /// <summary>
        /// The element's box in the view.
        /// </summary>
        View,

        /// <summary>
        /// The element's box in the view, only when it reaches into the annotation crop region.
        /// </summary>
        AnnotationCropRegion
    }

    public static class BoundingBoxTypesExtensions
    {
        /// <summary>
        /// With an active crop, a box wholly outside the crop box widened by the annotation crop
        /// offsets gives null.
        /// </summary>
        public static BoundingBoxXYZ TryGetBoundingBox(this Element element, View view, BoundingBoxTypes type)
        {
            var boundingBox = element.TryGetBoundingBox(view);
            if (boundingBox == null || type != BoundingBoxTypes.AnnotationCropRegion || !view.CropBoxActive) return boundingBox;

            var offsets = view.GetCropRegionShapeManager();
            var crop = view.CropBox;
            var inverse = crop.Transform.Inverse;
            var min = inverse.OfPoint(boundingBox.Min);
            var max = inverse.OfPoint(boundingBox.Max);
            var outside = System.Math.Max(min.X, max.X) < crop.Min.X - offsets.LeftAnnotationCropOffset
                          || System.Math.Min(min.X, max.X) > crop.Max.X + offsets.RightAnnotationCropOffset
                          || System.Math.Max(min.Y, max.Y) < crop.Min.Y - offsets.BottomAnnotationCropOffset
                          || System.Math.Min(min.Y, max.Y) > crop.Max.Y + offsets.TopAnnotationCropOffset;
            return outside ? null : boundingBox;
        }
    }
}
