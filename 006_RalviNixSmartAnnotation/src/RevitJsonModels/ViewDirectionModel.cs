/*
 * View, up and right direction vectors of a view, each an XYZModel.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class ViewDirectionModel
{
    public XYZModel ViewDirection { get; set; }
    public XYZModel UpDirection { get; set; }
    public XYZModel RightDirection { get; set; }
}
