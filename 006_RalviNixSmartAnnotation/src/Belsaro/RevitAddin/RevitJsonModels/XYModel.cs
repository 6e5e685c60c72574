/*
 * Plain holder for an X and a Y coordinate; the parameterless constructor leaves both values at
 * zero.
 */
namespace Belsaro.RevitAddin.RevitJsonModels
{
    public class XYModel
    {
        public XYModel()
        {
        }

        public XYModel(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}
