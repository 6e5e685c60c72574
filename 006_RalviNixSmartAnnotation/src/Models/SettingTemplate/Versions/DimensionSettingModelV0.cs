/*
 * Version-0 shape of one dimension setting: source and target categories with their reference
 * placements, plus obsolete element-type and dimension-style-id fields.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;

public class DimensionSettingModelV0
{
    public BuiltInCategory SourceElementCategory { get; set; }
    public DimensionPlacement SourceReference { get; set; }
    public BuiltInCategory TargetElementCategory { get; set; }
    public DimensionPlacement TargetReference { get; set; }
    [Obsolete]
    public List<long> ElementTypes { get; set; }
    [Obsolete]
    public long DimensionStyleId { get; set; }
}
