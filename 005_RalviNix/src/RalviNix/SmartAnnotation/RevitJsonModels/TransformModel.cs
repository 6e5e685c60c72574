/*
 * Holds three basis vectors and an origin as point models.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class TransformModel
    {
        public XYZModel BasisX { get; set; }
        public XYZModel BasisY { get; set; }
        public XYZModel BasisZ { get; set; }
        public XYZModel Origin { get; set; }
    }
}
