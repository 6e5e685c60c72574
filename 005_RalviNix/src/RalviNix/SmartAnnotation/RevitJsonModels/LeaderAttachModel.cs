/*
 * Holds one point for each side (top, right, bottom and left), each null until set.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class LeaderAttachModel
    {
        public XYZModel Top { get; set; }
        public XYZModel Right { get; set; }
        public XYZModel Bottom { get; set; }
        public XYZModel Left { get; set; }
    }
}
