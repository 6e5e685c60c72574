/*
 * Holds a view's viewing, up and right direction vectors, and nothing here checks that they are
 * orthogonal or of unit length.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class ViewDirectionModel
    {
        public XYZModel ViewDirection { get; set; }
        public XYZModel UpDirection { get; set; }
        public XYZModel RightDirection { get; set; }
    }
}
