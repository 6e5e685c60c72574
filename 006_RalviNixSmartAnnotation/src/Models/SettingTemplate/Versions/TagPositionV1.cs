/*
 * Holds the version-1 settings for one tag. It matches TagPositionV0 minus the obsolete
 * ElementTypes, ElementFamilyTypes, SystemTypeFilter and ElementFilterId fields, and
 * AbsolutePosition no longer carries CompareIgnore.
 */
using System.Windows;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;

public class TagPositionV1
{
    public int TagId { get; set; }
    public string TagTitle { get; set; }
    public Point AbsolutePosition { get; set; }
    public string HelperPointId { get; set; }
    public RemoveNullTagOption RemoveTagOptions { get; set; }
    /// <summary>
    /// Type filters exist only as select models here, and each ElementTypeSelectModel compares by
    /// Id alone.
    /// </summary>
    public List<ElementTypeSelectModel> FamilyTypes { get; set; }
    public int AlternateDistance { get; set; }
    public List<int> AlternateParameters { get; set; }
    public bool AlternateTagText { get; set; }
    public bool AlternateElementDirection { get; set; }
    public bool AlternateStartEndRoute { get; set; }
    public bool AllowTagOverlapHost { get; set; }
    public bool TagElementInAssembly { get; set; }
    public bool TagElementsInNestedFamilies { get; set; }
    public double MinLengthToIgnore { get; set; }
    public TagRotationSetting TagRotation { get; set; }
    public TagLeaderMode TagLeaderMode { get; set; }
    public int ElementCategoryId { get; set; }
    public string ElementCategory { get; set; }
    /// <summary>
    /// Still typed with the version-0 direction enum.
    /// </summary>
    public ElementDirectionV0 DirectionFilter { get; set; }
    public double MinSizeToIgnore { get; set; }
    public WireShape WireShapeFilter { get; set; }
    public List<SystemTypeSelectModel> SystemTypes { get; set; }
    public ElementFilterModel ElementFilter { get; set; }
    /// <summary>
    /// Same category@tag-id format as V0, so a V0 entry and its V1 counterpart share a key when
    /// category and id are unchanged.
    /// </summary>
    public string LookupKey => $"{ElementCategory}@{TagId}";
    public bool TagClustering { get; set; }
    public ElementParameterModel TagClusterCounterParameter { get; set; }
}
