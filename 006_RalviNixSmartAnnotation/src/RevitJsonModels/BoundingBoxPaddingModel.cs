/*
 * Padding on the four sides of a box; the empty constructor leaves every side at zero.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class BoundingBoxPaddingModel
{
    public double Top { get; set; }
    public double Right { get; set; }
    public double Bottom { get; set; }
    public double Left { get; set; }

    public BoundingBoxPaddingModel()
    {
        
    }
    
    /// <summary>
    /// Arguments go clockwise from the top: top, right, bottom, left.
    /// </summary>
    public BoundingBoxPaddingModel(double top, double right, double bottom, double left)
    {
        Top = top;
        Right = right;
        Bottom = bottom;
        Left = left;
    }
}
