/*
 * Crop box given as four edge values plus an active flag; because the only constructor takes
 * isActive, Json.NET passes IsActive through it and sets the edges through their setters.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class AnnotationCropModel
{
    public bool IsActive { get; set; }

    public AnnotationCropModel(bool isActive)
    {
        IsActive = isActive;
    }

    public double Top { get; set; }
    public double Bottom { get; set; }
    public double Right { get; set; }
    public double Left { get; set; }
}
