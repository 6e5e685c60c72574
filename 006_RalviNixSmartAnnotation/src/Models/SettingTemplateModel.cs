/*
 * Describes a named annotation template: tag alignment, grouping and leader modes, per-tag
 * settings, dimension rules and lists of things to avoid, plus extras that are held only in
 * memory. DefaultModel and InstanceDefaultModel build fresh templates; the latter fills tag
 * settings from a bare list of old tag positions. CompareIsEqual matches names first and then
 * compares JSON produced through SettingsCompareContractResolver, so properties marked
 * CompareIgnore or JsonIgnore never affect the result. IsNewFamilyTypeLoaded and
 * ContainsMissingTagTypes only read flags on the tag and dimension settings.
 */
using RalviNix.SmartAnnotation.Models.SettingTemplate;
using RalviNix.SmartAnnotation.Models.SettingTemplate.Versions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models
{
    public class SettingTemplateModel : SettingTemplateModelBase
    {
        /// <summary>
        /// A static field that is read once when the type initializes; Version returns it, so every
        /// instance reports the same value.
        /// </summary>
        public static string LatestVesion = AppData.Current.AddInId;

        public override string Version => LatestVesion;

        [CompareIgnore]
        public string DocumentId { get; set; }
        [CompareIgnore]
        public string Name { get; set; }
        [JsonIgnore]
        [CompareIgnore]
        public string DisplayName => $"{Name}{(Type == SettingTemplateType.Link ? " ([Embedded])" : string.Empty)}";
        [CompareIgnore]
        public SettingTemplateType Type { get; set; }
        public bool IsDefault { get; set; }
        public TagAlignmentMode TagAlignmentMode { get; set; }
        public TagGroupingMode TagGroupingMode { get; set; }
        public TagLeaderMode TagLeaderMode { get; set; }
        public TagLeaderTypeMode TagLeaderTypeMode { get; set; }
        public bool SkipElementsUnderneath { get; set; }
        public List<TagSettingModel> TagSettings { get; set; }
        public double MinLeaderElbowLength { get; set; }
        public double MinLeaderShoulderLength { get; set; }
        public bool IsChainDimension { get; set; }
        public bool AvoidLinkElements { get; set; }
        public List<FamilyTypeSelectModel> FamiliesToAvoid { get; set; }
        public List<string> InfeasibleLeaderTypes { get; set; }
        /// <summary>
        /// Left out of template comparison, so two templates that differ only here compare as
        /// equal.
        /// </summary>
        [CompareIgnore]
        public Dictionary<string, CategorySettingModel> ElementCategorySettings { get; set; }
        public List<DimensionSettingModel> DimensionSettings { get; set; }

        [JsonIgnore]
        [CompareIgnore]
        public bool ContainsDimensionSettings => DimensionSettings?.Any() ?? false;

        [JsonIgnore]
        [CompareIgnore]
        public bool ContainsTagSettings => TagSettings?.Any() ?? false;

        /// <summary>
        /// Settings of the legacy tagging graph (Managers.Graph), held in memory only.
        /// </summary>
        [JsonIgnore]
        [CompareIgnore]
        public List<Controls.TagSymbol> TagSymbols { get; set; } = new List<Controls.TagSymbol>();

        [JsonIgnore]
        [CompareIgnore]
        public ViewModels.SpotElevationSettingModel SpotElevationSettingModel { get; set; } = ViewModels.SpotElevationSettingModel.Default;

        [JsonIgnore]
        [CompareIgnore]
        public Controls.SpotElevationSetting SpotElevationSetting { get; set; } = new Controls.SpotElevationSetting { SelectedFamilyTypes = new List<string>() };

        public SettingTemplateModel()
        {
            FamiliesToAvoid = new List<FamilyTypeSelectModel>();
            InfeasibleLeaderTypes = new List<string>();
            TagSettings = new List<TagSettingModel>();
            ElementCategorySettings = new Dictionary<string, CategorySettingModel>();
            DimensionSettings = new List<DimensionSettingModel>();
            Name = string.Empty;
        }

        public static SettingTemplateModel DefaultModel
        {
            // Each read builds a new instance with an empty Name and empty collections, so callers
            // may change the result without affecting later reads.
            get
            {
                var model = new SettingTemplateModel()
                {
                    FamiliesToAvoid = new List<FamilyTypeSelectModel>(),
                    InfeasibleLeaderTypes = new List<string>(),
                    TagSettings = new List<TagSettingModel>(),
                    ElementCategorySettings = new Dictionary<string, CategorySettingModel>(),
                    DimensionSettings = new List<DimensionSettingModel>()
                };

                return model;
            }
        }

        /// <summary>
        /// A default model holding the tag positions of the first storage format (a bare list of
        /// positions); null gives the default model without tags. The category is named as the
        /// repositories name it and the element types come over as the selected types; what the old
        /// positions name only by id otherwise (families, systems) is not carried over.
        /// </summary>
        public static SettingTemplateModel InstanceDefaultModel(List<Controls.TagPosition> oldPositions)
        {
            var model = DefaultModel;
            foreach (var position in oldPositions ?? new List<Controls.TagPosition>())
            {
                // The category string comes from casting the numeric id to BuiltInCategory, so an
                // id that is not a defined member becomes its digits as text. FamilyTypes stays
                // null when the old position has no type list, and ElementFilter is set only for a
                // positive id, with a null title.
                model.TagSettings.Add(new TagSettingModel
                {
                    TagId = position.TagId,
                    TagTitle = position.TagTitle,
                    AbsolutePosition = position.AbsolutePosition,
                    HelperPointId = position.HelperPointId,
                    RemoveTagOptions = position.RemoveTagOptions,
                    AlternateDistance = position.AlternateDistance,
                    AlternateParameters = position.AlternateParameters,
                    MinLengthToIgnore = position.MinLengthToIgnore,
                    TagRotation = position.TagRotation,
                    ElementCategoryId = position.ElementCategoryId,
                    ElementCategory = ((Autodesk.Revit.DB.BuiltInCategory)position.ElementCategoryId).ToString(),
                    FamilyTypes = position.ElementTypes?.Select(id => new SettingTemplate.ElementTypeSelectModel { Id = id, Selected = true }).ToList(),
                    DirectionFilter = position.DirectionFilter,
                    MinSizeToIgnore = position.MinSizeToIgnore,
                    ElementFilter = position.ElementFilterId > 0 ? new SettingTemplate.ElementFilterModel(position.ElementFilterId, null) : null,
                });
            }
            return model;
        }

        public static IList<LeaderTypes> DefaultLeaderTypes()
        {
            // Returns a new one-item list on each call.
            return new List<LeaderTypes> { LeaderTypes.RIGHT_LEFT_90DEGREE };
        }


        public bool CompareIsEqual(object obj)
        {
            if ((obj is not SettingTemplateModel that)) return false;
            // Name carries CompareIgnore and is left out of the JSON, so it has to be checked here
            // on its own.
            if (that.Name != Name) return false;

            var settings = new Newtonsoft.Json.JsonSerializerSettings()
            {
                ContractResolver = new SettingsCompareContractResolver()
            };
            // Both objects go through the same settings, so list order matters: the same items in
            // a different order give different strings and an unequal result.
            var json1 = Newtonsoft.Json.JsonConvert.SerializeObject(this, settings);
            var json2 = Newtonsoft.Json.JsonConvert.SerializeObject(that, settings);


            return json1 == json2;
        }

        public bool IsNewFamilyTypeLoaded()
        {
            // A null list counts as no match; one tag setting or one dimension rule flagged with
            // MissingElmentType is enough to return true.
            if (TagSettings?.Any(t => t.MissingElmentType) == true) return true;
            if (DimensionSettings?.Any(t => t.MissingElmentType) == true) return true;
            return false;
        }

        public bool ContainsMissingTagTypes()
        {
            // True when at least one tag setting has IsValidSetting cleared; a null or empty list
            // gives false.
            if (TagSettings?.Any(t => !t.IsValidSetting) == true) return true;
            return false;
        }
    }
}
