/*
 * Location given as a point and a rotation. The coordinate constructors wrap x, y and z in a new
 * XYZModel, and the three-argument form leaves Rotation at zero. The empty constructor leaves
 * Point null.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class LocationPointModel
{
    public LocationPointModel()
    {
        //only needed for serialization  
    }

    public LocationPointModel(double x, double y, double z)
    {
        this.Point = new XYZModel(x, y, z);
    }

    public LocationPointModel(double x, double y, double z, double rotation)
    {
        this.Point = new XYZModel(x, y, z);
        this.Rotation = rotation;
    }

    public XYZModel Point { get; set; }

    public double Rotation { get; set; }
}
