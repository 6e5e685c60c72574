/*
 * Dimension setting: a style, a first reference, the integer element types it covers and a list of
 * second references, all null until set.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class DimensionSettingJsonModel
{
    public DimensionStyleJsonModel DimensionStyle { get; set; }
    public DimensionReferenceJsonModel FirstReference { get; set; }
    public IList<int> ElementTypes { get; set; }
    public IList<DimensionReferenceJsonModel> SecondReferences { get; set; }
}

/// <summary>
/// Style identified by an integer id and a title, with a bounding box height as a double.
/// </summary>
public class DimensionStyleJsonModel
{
    public int Id { get; set; }
    public string Title { get; set; }
    public double BoundingBoxHeight { get; set; }
}

/// <summary>
/// Category and placement, both kept as plain strings with no checks here.
/// </summary>
public class DimensionReferenceJsonModel
{
    public string ElementCategory { get; set; }
    public string ReferencePlacement { get; set; }
}
