/*
 * Holds a line's point list and a separate Original point; both start null.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class LineModel
    {
        public List<XYZModel> Points { get; set; }
        public XYZModel Original { get; set; }
    }
}
