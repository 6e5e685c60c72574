/*
 * Describes an arc by radius, length, center and a point list; nothing here keeps these values
 * consistent with each other.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class ArcModel
    {
        public double Radius { get; set; }
        public double Length { get; set; }
        public XYZModel Center { get; set; }
        public List<XYZModel> Points { get; set; }
    }
}
