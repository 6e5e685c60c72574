/*
 * Describes a line by an original point, a point list, a direction and an orientation string.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class LineModel
    {
        public XYZModel Original { get; set; }
        public List<XYZModel> Points { get; set; }
        public XYZModel Direction { get; set; }
        /// <summary>
        /// Orientation is free text; nothing here limits it to a set of values.
        /// </summary>
        public string Orientation { get; set; }
    }
}
