namespace RalviNix.SmartAnnotation.Models.SettingTemplate.Versions
{
    public abstract class SettingTemplateModelBase
    {
        /// <summary>
        /// Each template version gives its own version string to tell the JSON formats apart.
        /// </summary>
        public abstract string Version { get; }
    }

    /// <summary>
    /// Model version 0 doesn't have a DocumentId property to identify which document it belongs to and a boolean representing if it's chain dimension.
    /// Also doesn't have Type property because DimensionSettingModel in V0 only accepts dimension group.
    /// </summary>
    internal partial class SettingTemplateModelV0 : SettingTemplateModelBase
    {
        public string Name { get; set; }
        public bool IsDefault { get; set; }

        #region Tagging

        public TagAlignmentMode TagAlignmentMode { get; set; }

        public TagGroupingMode TagGroupingMode { get; set; }

        public TagLeaderMode TagLeaderMode { get; set; }

        public TagLeaderTypeMode TagLeaderTypeMode { get; set; }

        /// <summary>
        /// Supports JSON backward compatibility by suporting TagAlignmentSettingModel.
        /// </summary>
        public List<TagPositionV0> TagSettings { get; set; }

        public double MinLeaderElbowLength { get; set; }

        public double MinLeaderShoulderLength { get; set; }

        public bool MaskLinkElements { get; set; }

        public List<FamilyTypeSelectModel> MaskedFamilies { get; set; }

        public List<string> InfeasibleLeaderTypes { get; set; }

        /// <summary>
        /// A collection of settings objects. Each setting contains collection of family symbols that belong to the same BuiltInCategory.
        /// </summary>
        public Dictionary<string, CategorySettingModel> ElementCategorySettings { get; set; }

        #endregion

        #region Dimension

        /// <summary>
        /// A collection of settings for dimensions. Each setting contains collection of selected elements that belong to the same BuiltInCategory.
        /// </summary>
        public List<DimensionSettingModelV0> DimensionSettings { get; set; }

        #endregion
    }

    /// <summary>
    /// V0 pairs one source category and placement with one target category and placement.
    /// </summary>
    public class DimensionSettingModelV0
    {
        /// <summary>
        /// The category of the element when it's the source of the dimension.
        /// </summary>
        public Autodesk.Revit.DB.BuiltInCategory SourceElementCategory { get; set; }

        /// <summary>
        /// The placement of the dimension when the element represents the source of the dimension.
        /// </summary>
        public DimensionPlacement SourceReference { get; set; }

        /// <summary>
        /// The category of the element when it's the target of the dimension.
        /// </summary>
        public Autodesk.Revit.DB.BuiltInCategory TargetElementCategory { get; set; }

        /// <summary>
        /// The placement of the dimension when the element represents the target of the dimension.
        /// </summary>
        public DimensionPlacement TargetReference { get; set; }
    }

    /// <summary>
    /// A model containing all settings for annotation.
    /// </summary>
    internal partial class SettingTemplateModelV1 : SettingTemplateModelBase
    {
        /// <summary>
        /// Links the template to a document; V0 lacks it.
        /// </summary>
        public String DocumentId { get; set; }
        public string Name { get; set; }
        public bool IsDefault { get; set; }

        #region Tagging

        public TagAlignmentMode TagAlignmentMode { get; set; }

        public TagGroupingMode TagGroupingMode { get; set; }

        public TagLeaderMode TagLeaderMode { get; set; }

        public TagLeaderTypeMode TagLeaderTypeMode { get; set; }

        /// <summary>
        /// Supports JSON backward compatibility by suporting TagAlignmentSettingModel.
        /// </summary>
        public List<TagPositionV1> TagSettings { get; set; }

        public double MinLeaderElbowLength { get; set; }

        public double MinLeaderShoulderLength { get; set; }

        public bool MaskLinkElements { get; set; }

        /// <summary>
        /// Added in V1.
        /// </summary>
        public bool IsChainDimension { get; set; }

        public List<FamilyTypeSelectModel> MaskedFamilies { get; set; }

        public List<string> InfeasibleLeaderTypes { get; set; }

        /// <summary>
        /// A collection of settings objects. Each setting contains collection of family symbols that belong to the same BuiltInCategory.
        /// </summary>
        public Dictionary<string, CategorySettingModel> ElementCategorySettings { get; set; }

        #endregion

        #region Dimension

        /// <summary>
        /// A collection of settings for dimensions. Each setting contains collection of selected elements that belong to the same BuiltInCategory.
        /// </summary>
        public List<DimensionSettingModel> DimensionSettings { get; set; }

        #endregion
    }

    /// <summary>
    /// The model that adds Type property to the model version 1 and removes property IsChainDimension.
    /// </summary>
    internal partial class SettingTemplateModelV2 : SettingTemplateModelBase
    {
        public String DocumentId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The type, added in V2, tells which kind of settings the template holds.
        /// </summary>
        public SettingTemplateType Type { get; set; }
        public bool IsDefault { get; set; }

        #region Tagging

        public TagAlignmentMode TagAlignmentMode { get; set; }

        public TagGroupingMode TagGroupingMode { get; set; }

        public TagLeaderMode TagLeaderMode { get; set; }

        public TagLeaderTypeMode TagLeaderTypeMode { get; set; }

        /// <summary>
        /// Supports JSON backward compatibility by suporting TagAlignmentSettingModel.
        /// </summary>
        public List<TagSettingModel> TagSettings { get; set; }

        public double MinLeaderElbowLength { get; set; }

        public double MinLeaderShoulderLength { get; set; }

        public bool IsChainDimension { get; set; }

        /// <summary>
        /// V2 renames the masking settings of V1 to AvoidLinkElements and FamiliesToAvoid.
        /// </summary>
        public bool AvoidLinkElements { get; set; }

        public List<FamilyTypeSelectModel> FamiliesToAvoid { get; set; }

        public List<string> InfeasibleLeaderTypes { get; set; }

        /// <summary>
        /// A collection of settings objects. Each setting contains collection of family symbols that belong to the same BuiltInCategory.
        /// </summary>
        public Dictionary<string, CategorySettingModel> ElementCategorySettings { get; set; }

        #endregion

        #region Dimension

        /// <summary>
        /// A collection of settings for dimensions. Each setting contains collection of selected elements that belong to the same BuiltInCategory.
        /// </summary>
        public List<DimensionSettingModel> DimensionSettings { get; set; }

        #endregion
    }
}
