/*
 * Line with an original point, a point list, a direction vector and an orientation string; nothing
 * is initialized here.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class LineModel
{
    public XYZModel Original { get; set; }
    public List<XYZModel> Points { get; set; }
    public XYZModel Direction { get; set; }
    public string Orientation { get; set; }
}
