/*
 * Holds a crop rectangle as four edge values plus an active flag; the constructor sets only the
 * flag, so all four edges start at zero.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class AnnotationCropModel
    {
        public bool IsActive { get; set; }
        public double Top { get; set; }
        public double Bottom { get; set; }
        public double Right { get; set; }
        public double Left { get; set; }

        public AnnotationCropModel(bool isActive)
        {
            IsActive = isActive;
        }
    }
}
