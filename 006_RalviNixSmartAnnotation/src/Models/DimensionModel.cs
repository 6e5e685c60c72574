/*
 * Describes one dimension: its two element references, placement points, style, measured value,
 * text and line geometry, and leader display. Dimension, Origin, TextPosition, Direction and
 * LineSegments may be null, and Direction can be set only from inside the assembly.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.ElementReference;
using RalviNix.SmartAnnotation.RevitJsonModels;

namespace RalviNix.SmartAnnotation.Models;

public class DimensionModel
{
    public int RunIndex { get; set; }

    public ElementOrientation Orientation { get; set; }

    public ElementOrientation TextOrientation { get; set; }

    public Dimension? Dimension { get; set; }

    public XYZ? Origin { get; set; }

    public IReference FirstReference { get; set; }

    /// <summary>
    /// DimensionGroup takes its target reference set and target category from this second
    /// reference, never from FirstReference.
    /// </summary>
    public IReference SecondReference { get; set; }

    public ElementId DimensionStyleId { get; set; }

    public double Value { get; set; }

    public BoundingBox BoundingBox { get; set; }

    public XYZ? TextPosition { get; set; }

    public XYZ? Direction { get; internal set; }

    public int ChainPathId { get; set; }
    public DimensionSettingModel DimensionSettingModel { get; set; }

    public List<LineSegmentModel>? LineSegments { get; set; }

    /// <summary>
    /// available options for dimension leader.
    /// - Use Default
    /// - Always Displayed
    /// - Displayed For Extended Origin
    /// </summary>
    public DimLeaderDisplayCondition LeaderDisplayCondition { get; set; }
}
