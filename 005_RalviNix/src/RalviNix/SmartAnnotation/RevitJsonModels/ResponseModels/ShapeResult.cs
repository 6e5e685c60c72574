/*
 * An arrangement result that carries an element id and its shape as a list of line segments; it
 * inherits Type from its base.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels
{
    public class ShapeResult : ArrangementResult
    {
        public int ElementId { get; set; }
        public List<LineSegmentModel> Shape { get; set; }
    }
}
