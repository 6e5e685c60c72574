/*
 * Root request object: view crop, directions, scale and type, elements, dimension sets and
 * settings, tag settings and the mode strings. The constructor creates empty lists for elements,
 * tag settings, dimension sets and dimension settings, and sets TagLeaderMode to a default from
 * the string resources. Dimensions and TextNotes also start empty but are left out of the JSON
 * while empty, through Json.NET's ShouldSerialize naming. ContainsTags and ContainsDimensions
 * never reach the JSON.
 */
using System.Collections.Generic;
using App.Resources;
using Newtonsoft.Json;
namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class JsonModel
{
    public JsonModel()
    {
        this.Elements = new List<ElementJsonModel>();
        this.TagSettings = new List<TagSettingModel>();
        this.DimensionSets = new List<DimensionGroupModel>();
        this.DimensionSettings = new List<DimensionSettingJsonModel>();
        this.TagLeaderMode = StringResources.fc();
    }
    public string Version { get; set; }

    public string RequestType { get; set; }

    public string UserAction { get; set; }

    /// <summary>
    /// AnnotationCrop and ViewCrop share one type and stay null until set.
    /// </summary>
    public AnnotationCropModel AnnotationCrop { get; set; }


    public AnnotationCropModel ViewCrop { get; set; }

    public ViewDirectionModel ViewDirections { get; set; }

    public int ViewScale { get; set; }

    public string ViewType { get; set; }

    public List<ElementJsonModel> Elements { get; set; }

    public List<DimensionGroupModel> DimensionSets { get; set; }

    public List<DimensionSettingJsonModel> DimensionSettings { get; set; }
    
    public bool ChainDimensions { get; set; }

    public List<TagSettingModel> TagSettings { get; set; }

    /// <summary>
    /// These three lists are not created by the constructor and serialize as null when unset.
    /// </summary>
    public List<ElementTypeModel> ElementTypesToIgnore { get; set; }

    public List<string> MaskFamilyTypes { get; set; }

    public List<string> InfeasibleLeaderTypes { get; set; }
    public string TagAlignmentMode { get; set; }

    /// <summary>
    /// On - The tags that have identical location will be placed next to each other.
    /// Off - All the tags will be placed one-by-one.
    /// </summary>
    public string TagGroupingMode { get; set; }

    public string TagLeaderMode { get; set; }

    public bool SkipElementsUnderneath { get; set; }

    public string TagLeaderTypeMode { get; set; }

    public double MinLeaderElbowLength { get; set; }
    public double MinLeaderShoulderLength { get; set; }

    [JsonIgnore]
    public bool ContainsTags { get; set; }

    [JsonIgnore]
    public bool ContainsDimensions { get; set; }

    // Fields of the cloud arrangement's request (SmartArrangerManager), written only when set.
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string LoginUserId { get; set; }

    public List<DimensionJsonModel> Dimensions { get; set; } = new List<DimensionJsonModel>();

    public List<TextNoteJsonModel> TextNotes { get; set; } = new List<TextNoteJsonModel>();

    /// <summary>
    /// Left out of the JSON while null.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public CropRegionSettingModel ArrangeTemplate { get; set; }

    /// <summary>
    /// For a null list the lifted comparison yields false, so null and empty lists are both
    /// omitted.
    /// </summary>
    public bool ShouldSerializeDimensions() => Dimensions?.Count > 0;

    public bool ShouldSerializeTextNotes() => TextNotes?.Count > 0;
}
