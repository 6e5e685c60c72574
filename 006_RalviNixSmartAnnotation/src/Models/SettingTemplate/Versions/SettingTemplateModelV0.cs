/*
 * Describes the version-0 setting-template JSON that the parser deserializes before migrating it
 * forward. Version comes from a constant through a getter-only property, so it is never read from
 * the data.
 */
using Newtonsoft.Json;
using RalviNix.SmartAnnotation.Helpers;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;

internal class SettingTemplateModelV0 : SettingTemplateModelBase
{
    public override string Version => Constants.Version0;

    public string Name { get; set; }
    public bool IsDefault { get; set; }
    public TagAlignmentMode TagAlignmentMode { get; set; }
    public TagGroupingMode TagGroupingMode { get; set; }
    public TagLeaderMode TagLeaderMode { get; set; }
    public TagLeaderTypeMode TagLeaderTypeMode { get; set; }
    /// <summary>
    /// Entries use the V0 tag shape, which still carries the obsolete id lists.
    /// </summary>
    public List<TagPositionV0> TagSettings { get; set; }
    public double MinLeaderElbowLength { get; set; }
    public double MinLeaderShoulderLength { get; set; }
    public bool MaskLinkElements { get; set; }
    public List<FamilyTypeSelectModel> MaskedFamilies { get; set; }
    /// <summary>
    /// Bound to the JSON key MaskFamilies, so files using that key fill this list while
    /// MaskedFamilies is filled from its own key.
    /// </summary>
    [Obsolete]
    [JsonProperty("MaskFamilies")]
    public List<FamilyTypeModel> LegacyMaskFamilies { get; set; }
    public List<string> InfeasibleLeaderTypes { get; set; }
    public Dictionary<string, CategorySettingModel> ElementCategorySettings { get; set; }
    public List<DimensionSettingModelV0> DimensionSettings { get; set; }
}
