/*
 * One dimension with its value, direction, origin, bounding box, text position and references.
 * SourceReferences starts empty, while TargetReference, LineSegments and the point fields stay
 * null until set. ElementId and DimensionStyleId are marked with AssertionIgnore.
 */
using System.Collections.Generic;
using RalviNix.SmartAnnotation.RevitJsonModels.Attributes;

namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class DimensionModel
{
    public DimensionModel()
    {
        this.SourceReferences = new List<ReferencesJsonModel>();
    }
    
    [AssertionIgnore]
    public string ElementId { get; set; }
    public double Value { get; set; }
    public bool Pinned { get; set; }
    public bool IsOldAnnotation { get; set; }
    public string Orientation { get; set; }
    public XYZModel Direction { get; set; }
    public XYZModel Origin { get; set; }

    [AssertionIgnore]
    public long DimensionStyleId { get; set; }
    public BoundingBoxModel BoundingBox { get; set; }
    public XYZModel TextPosition { get; set; }
    public List<ReferencesJsonModel> SourceReferences { get; set; }
    public ReferencesJsonModel TargetReference { get; set; }
    public List<LineSegmentModel> LineSegments { get; set; }
}
