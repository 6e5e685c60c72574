/*
 * Wraps a point and a rotation. The three-value constructor leaves Rotation at zero, and the
 * parameterless one also leaves Point null.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class LocationPointModel
    {
        public LocationPointModel()
        {

        }
        public LocationPointModel(double x, double y, double z)
        {
            Point = new XYZModel(x, y, z);
        }
        public LocationPointModel(double x, double y, double z, double rotation)
        {
            Point = new XYZModel(x, y, z);
            Rotation = rotation;
        }
        public XYZModel Point { get; set; }
        public double Rotation { get; set; }
    }
}
