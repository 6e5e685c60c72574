/*
 * Holds the version-0 settings for one tag: which tag type it is, where it sits, which elements it
 * applies to, and how it alternates, rotates, leads and clusters. Several filters appear twice, as
 * an obsolete id-based field beside a select-model field: ElementTypes and FamilyTypes,
 * SystemTypeFilter and SystemTypes, ElementFilterId and ElementFilter.
 */
using System.Windows;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;

public class TagPositionV0
{
    public int TagId { get; set; }
    public string TagTitle { get; set; }
    [CompareIgnore]
    public Point AbsolutePosition { get; set; }
    public string HelperPointId { get; set; }
    public RemoveNullTagOption RemoveTagOptions { get; set; }
    [Obsolete]
    public List<long> ElementTypes { get; set; }
    public List<ElementTypeSelectModel> FamilyTypes { get; set; }
    [Obsolete]
    public List<string> ElementFamilyTypes { get; set; }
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
    public ElementDirectionV0 DirectionFilter { get; set; }
    public double MinSizeToIgnore { get; set; }
    public WireShape WireShapeFilter { get; set; }

    [Obsolete]
    public List<long> SystemTypeFilter { get; set; }
    public List<SystemTypeSelectModel> SystemTypes { get; set; }

    [Obsolete]
    public int ElementFilterId { get; set; }
    public ElementFilterModel ElementFilter { get; set; }
    public string LookupKey => $"{ElementCategory}@{TagId}";

    public bool TagClustering { get; set; }

    public ElementParameterModel TagClusterCounterParameter { get; set; }
}
