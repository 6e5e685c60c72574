/*
 * Shape result: line segments for an integer element id; unlike DimensionResult, it sets no Type
 * itself.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;

public class ShapeResult : ArrangementResult
{
    public int ElementId { get; set; }
    public List<LineSegmentModel> Shape { get; set; }
}
