/*
 * Describes the version-1 setting-template JSON, which the parser deserializes and then migrates
 * through V2 to the current model. Compared with V0 it adds DocumentId and IsChainDimension, has
 * no MaskFamilies list, and holds TagPositionV1 and DimensionSettingModel entries.
 */
using RalviNix.SmartAnnotation.Helpers;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;

internal class SettingTemplateModelV1 : SettingTemplateModelBase
{
    public override string Version => Constants.Version1;
    public string DocumentId { get; set; }
    public string Name { get; set; }
    public bool IsDefault { get; set; }
    public TagAlignmentMode TagAlignmentMode { get; set; }
    public TagGroupingMode TagGroupingMode { get; set; }
    public TagLeaderMode TagLeaderMode { get; set; }
    public TagLeaderTypeMode TagLeaderTypeMode { get; set; }
    public List<TagPositionV1> TagSettings { get; set; }
    public double MinLeaderElbowLength { get; set; }
    public double MinLeaderShoulderLength { get; set; }
    public bool MaskLinkElements { get; set; }
    public bool IsChainDimension { get; set; }
    public List<FamilyTypeSelectModel> MaskedFamilies { get; set; }
    public List<string> InfeasibleLeaderTypes { get; set; }
    public Dictionary<string, CategorySettingModel> ElementCategorySettings { get; set; }
    public List<DimensionSettingModel> DimensionSettings { get; set; }
}
