/*
 * Per-element payload of the request: identity, family, type, category, tag choices, several forms
 * of geometry and leader state. The constructor creates empty lists for references, box points,
 * boxes, connectors, lines and segments, so these serialize as [] rather than null. Other
 * reference-typed members stay null until set, and Geometry is dropped from the JSON while null.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class ElementJsonModel
{
    public ElementJsonModel()
    {
        this.BoundingBoxList = new List<BoundingBoxModel>();
        this.BoundingBoxPoints = new List<XYZModel>();
        this.Connectors = new List<ConnectorModel>();
        this.Lines = new List<LineModel>();
        this.References = new List<ReferencesJsonModel>();
        this.LineSegments = new List<LineSegmentModel>();
    }
    
    /// <summary>
    /// ElementId is a string here, while IndependentTagModel and ShapeResult hold element ids as
    /// int.
    /// </summary>
    public string ElementId { get; set; }
    public string ParentId { get; set; }
    public string FamilyName { get; set; }
    public string TypeName { get; set; }
    public long TypeId { get; set; }
    public string CategoryName { get; set; }
    public bool Pinned { get; set; }
    public string UniqueId { get; set; }
    public bool Linked { get; set; }
    public string TagSettingLookupKey { get; set; }
    public string TagText { get; set; }
    /// <summary>
    /// These two are nullable, so an unset choice serializes as null and stays distinct from false.
    /// </summary>
    public bool? TagIsArrowhead { get; set; }
    public bool? TagRotateWithComponent { get; set; }

    /// <summary>
    /// Source Insulation Thickness
    /// </summary>
    public double Insulation { get; set; }
    public double Lining { get; set; }
    public List<ReferencesJsonModel> References { get; set; }
    public List<XYZModel> BoundingBoxPoints { get; set; }
    public List<BoundingBoxModel> BoundingBoxList { get; set; }
    public List<ConnectorModel> Connectors { get; set; }
    public List<LineModel> Lines { get; set; }
    public List<LineSegmentModel> LineSegments { get; set; }
    public double LineWeight { get; set; }
    public string Type { get; set; }
    /// <summary>
    /// No JsonProperty pins the name, so renaming this property changes the JSON key.
    /// </summary>
    public string AddittionalInfo { get; set; }
    public LocationPointModel LocationPoint { get; set; }
    public string ElementDirection { get; set; }
    public string TagOrientation { get; set; }

    /// <summary>
    /// As long as this flag is true entire leader process will be done by the
    /// service not the plug-in.
    /// </summary>
    public bool TagHasLeader { get; set; }

    public XYZModel TagLeaderElbow { get; set; }
    public XYZModel TagLeaderEnd { get; set; }
    public bool TagLeaderEndPinned { get; set; }
    /// <summary>
    /// Stays -1 unless set, including when the JSON has no RunIndex.
    /// </summary>
    public int RunIndex { get; set; } = -1;
    public XYZModel CustomPreferredLocation { get; set; }
    public bool IsOldAnnotation { get; set; }

    /// <summary>
    /// Curves of the element for the cloud arrangement (SmartArrangerManager), written only when set.
    /// </summary>
    [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
    public GeometryModel Geometry { get; set; }
}
