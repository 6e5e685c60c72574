/*
 * Point or vector with X, Y and Z doubles; the empty constructor leaves all three at zero.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class XYZModel
{
    public XYZModel()
    {
    }

    public XYZModel(double x, double y, double z)
    {
        this.X = x;
        this.Y = y;
        this.Z = z;
    }

    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
}
