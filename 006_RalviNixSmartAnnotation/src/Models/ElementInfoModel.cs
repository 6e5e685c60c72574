/*
 * Extends ElementModel with per-element-kind annotation options: which dimensioning and tagging
 * features are allowed, the dimension reference source and targets, related insulation and lining
 * models, alternate parameters and the default tag rotation.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

public class ElementInfoModel : ElementModel
{
    public bool AllowDimension { get; set; }

    public DimensionReference.IDimensionReferenceModel DimensionReferenceSource { get; set; }

    public List<DimensionReference.IDimensionReferenceModel> DimensionReferenceTargets { get; set; }
    public ElementModel InsulationModel { get; set; }
    public ElementModel LiningModel { get; set; }
    public BuiltInCategory SystemCategory { get; set; }
    public List<ElementParameterModel> AlternateParameters { get; set; }
    public bool AllowMultiCategoryTag { get; set; }
    public bool AllowMaterialTag { get; set; }
    public bool NoTypes { get; set; }
    public bool IsCurveElement { get; set; }
    public TagRotationSetting DefaultTagRotation { get; set; }
    /// <summary>
    /// IElementTypeExtensions builds its fabrication category set from the ElementCategory of
    /// ElementTypeRepository.MechanicalElementsList entries that have this flag set.
    /// </summary>
    public bool Fabrication { get; set; }
    public bool ContainNestedFamilies { get; set; }
    public bool RespondToAutoRotate { get; set; }
    public bool AllowSingleTagPerRack { get; set; }
}
