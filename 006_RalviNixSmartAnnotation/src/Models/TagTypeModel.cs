/*
 * Snapshots a tag or spot-dimension type into flat values: id, names, category and flags for
 * rotation, arrowhead and relative spot elevation. The element constructor computes everything
 * once, and AutoRotate must come after RotateWithComponent because it reads it. The name-only
 * constructor builds an invalid placeholder with id -1. After construction, GetParameter is the
 * one public member that reads the stored type again, and it returns null once that type is no
 * longer valid.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;

namespace RalviNix.SmartAnnotation.Models;

public class TagTypeModel
{
    private ElementType TypeElement { get; }
    public bool IsSpotTagType { get; }
    public bool IsRelativeSpotElevation { get; }
    public string FamilyName { get; set; }
    public string TypeName { get; set; }
    public long TagId { get; set; }
    public BuiltInCategory Category { get; }
    public bool RotateWithComponent { get; }

    /// <summary>
    /// A family symbol reads its family's FAMILY_ALLOW_CUT_WITH_VOIDS value and a spot dimension
    /// type reads ANNOTATION_SYMBOL_ROTATES. Either counts only when it equals 1; a missing
    /// parameter or any other type gives false.
    /// </summary>
    private bool GetRotateWithComponent()
    {
        return TypeElement switch
        {
            FamilySymbol s => s.Family
                               ?.get_Parameter(BuiltInParameter.FAMILY_ALLOW_CUT_WITH_VOIDS)?.AsInteger()
                              == 1,
            SpotDimensionType s => s.get_Parameter(BuiltInParameter.ANNOTATION_SYMBOL_ROTATES)
                                    ?.AsInteger() == 1,
            _ => false
        };
    }

    public bool AutoRotate { get; }

    /// <summary>
    /// True when the type rotates with its component or belongs to the space, room or area tag
    /// category. A null type or category gives false.
    /// </summary>
    private bool GetAutoRotate()
    {
        if (TypeElement is null) return false;
        if (RotateWithComponent) return true;
        if (TypeElement.Category?.ToBuiltInCategory() == BuiltInCategory.OST_MEPSpaceTags) return true;
        if (TypeElement.Category?.ToBuiltInCategory() == BuiltInCategory.OST_RoomTags) return true;
        return TypeElement.Category?.ToBuiltInCategory() == BuiltInCategory.OST_AreaTags;
    }
    public bool IsArrowhead { get; }

    /// <summary>
    /// Spot types read SPOT_ELEV_TAG_HEADER and other types read LEADER_ARROWHEAD. An arrowhead
    /// counts only when an id is present and its value is not -1.
    /// </summary>
    private bool GetArrowhead()
    {
        var parameter = TypeElement is SpotDimensionType
                            ? BuiltInParameter.SPOT_ELEV_TAG_HEADER
                            : BuiltInParameter.LEADER_ARROWHEAD;
        var arrowheadId = TypeElement?.get_Parameter(parameter)?.AsElementId();
        return arrowheadId != null && arrowheadId.GetIDValue() != -1;
    }
    public string Name { get; set; }
    private string GetSymbolName()
    {
        // Family and type joined by a hyphen, e.g. family Tag and type A give Tag-A. A null type
        // gives an empty string.
        return TypeElement == null ? "" : TypeElement.FamilyName + '-' + TypeElement.Name;
    }
    /// <summary>
    /// True by default; only the name-only constructor clears it.
    /// </summary>
    public bool IsValid = true;
    public TagTypeModel(ElementType? currentSymbol)
    {
        // A null or no longer valid type returns early, leaving every value at its default.
        if (currentSymbol is null || !currentSymbol.IsValidObject) return;
        IsSpotTagType = currentSymbol is SpotDimensionType;
        TagId = currentSymbol.Id.GetIDValue();
        Category = currentSymbol.Category.ToBuiltInCategory();
        TypeElement = currentSymbol;
        FamilyName = currentSymbol.FamilyName;
        TypeName = currentSymbol.Name;
        RotateWithComponent = GetRotateWithComponent();
        Name = GetSymbolName();
        IsArrowhead = GetArrowhead();
        // Runs after RotateWithComponent is assigned, since GetAutoRotate reads it.
        AutoRotate = GetAutoRotate();
        IsRelativeSpotElevation = GetSpotElevationBase();
    }

    /// <summary>
    /// Placeholder for a tag known only by name. It has id -1, category INVALID and every flag off,
    /// and leaves FamilyName, TypeName and the stored type null.
    /// </summary>
    public TagTypeModel(string tagName)
    {
        IsValid = false;
        IsSpotTagType = false;
        TagId = -1;
        Category = BuiltInCategory.INVALID;
        RotateWithComponent = false;
        Name = tagName;
        IsArrowhead = false;
        AutoRotate = false;
        IsRelativeSpotElevation = false;
    }

    public Parameter? GetParameter(BuiltInParameter parameter)
    {
        // Spot dimension types answer from the type itself and family symbols from their family. A
        // null or invalid type, or any other kind, gives null.
        return TypeElement?.IsValidObject != true ? null : TypeElement switch
        {
            SpotDimensionType s => s.get_Parameter(parameter),
            FamilySymbol s => s.Family?.get_Parameter(parameter),
            _ => null
        };
    }

    private bool GetSpotElevationBase()
    {
        // Only spot types qualify, and the base-type parameter must equal 2. A missing parameter
        // gives false.
        if (!IsSpotTagType) return false;
        var value =
            TypeElement.get_Parameter(BuiltInParameter.SPOT_ELEV_TAG_HEADER_BASE_TYPE)?.AsInteger();
        return value == 2;
    }
}
