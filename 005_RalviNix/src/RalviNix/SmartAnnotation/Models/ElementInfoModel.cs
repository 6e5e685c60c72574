/*
 * Extends the element metadata with switches that allow dimensioning, multi-category, material and
 * single-per-rack tags, plus curve, fabrication, nested-family and auto-rotate flags.
 */
using RalviNix.SmartAnnotation.Models.DimensionReference;

namespace RalviNix.SmartAnnotation.Models
{
    public class ElementInfoModel : ElementModel
    {
        public bool AllowDimension { get; set; }
        /// <summary>
        /// A single dimension reference source is kept apart from the list of dimension reference
        /// targets.
        /// </summary>
        public IDimensionReferenceModel DimensionReferenceSource { get; set; }
        public List<IDimensionReferenceModel> DimensionReferenceTargets { get; set; }
        /// <summary>
        /// Insulation and lining reuse the base element model, so each carries its own title and
        /// categories.
        /// </summary>
        public ElementModel InsulationModel { get; set; }
        public ElementModel LiningModel { get; set; }
        public Autodesk.Revit.DB.BuiltInCategory SystemCategory { get; set; }
        public List<ElementParameterModel> AlternateParameters { get; set; }
        public bool AllowMultiCategoryTag { get; set; }
        public bool AllowMaterialTag { get; set; }
        public bool NoTypes { get; set; }
        public bool IsCurveElement { get; set; }
        /// <summary>
        /// Default tag rotation for this element.
        /// </summary>
        public TagRotationSetting DefaultTagRotation { get; set; }
        public bool Fabrication { get; set; }
        public bool ContainNestedFamilies { get; set; }
        public bool RespondToAutoRotate { get; set; }
        public bool AllowSingleTagPerRack { get; set; }
    }
}
