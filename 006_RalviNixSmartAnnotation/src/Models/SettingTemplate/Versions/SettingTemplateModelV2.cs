/*
 * The version-2 shape of a setting template, used as a step between migrations: MigrationV1ToV2
 * produces it and MigrationV2ToV3 reads it. Newtonsoft JSON fills its properties by name, so
 * renaming one changes which serialized field it binds to.
 */
using RalviNix.SmartAnnotation.Models.SettingTemplate.Migrations;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate.Versions
{
    internal class SettingTemplateModelV2 : SettingTemplateModelBase
    {
        /// <summary>
        /// Version reports whatever TemplateSupportedVersionTable.CurrentVersion holds, not a fixed
        /// value for this shape.
        /// </summary>
        public override string Version => TemplateSupportedVersionTable.CurrentVersion;

        /// <summary>
        /// Document ID that store in USP file
        /// </summary>
        public string DocumentId { get; set; }

        public string Name { get; set; }

        public SettingTemplateType Type { get; set; }

        public bool IsDefault { get; set; }

        public TagAlignmentMode TagAlignmentMode { get; set; }

        public TagGroupingMode TagGroupingMode { get; set; }

        public TagLeaderMode TagLeaderMode { get; set; }

        public TagLeaderTypeMode TagLeaderTypeMode { get; set; }

        public List<TagSettingModel> TagSettings { get; set; }

        public double MinLeaderElbowLength { get; set; }

        public double MinLeaderShoulderLength { get; set; }

        public bool IsChainDimension { get; set; }

        /// <summary>
        /// Filled from the V1 MaskLinkElements value during migration.
        /// </summary>
        public bool AvoidLinkElements { get; set; }

        /// <summary>
        /// Filled from the V1 MaskedFamilies list with each Selected flag inverted.
        /// </summary>
        public List<FamilyTypeSelectModel> FamiliesToAvoid { get; set; }

        public List<string> InfeasibleLeaderTypes { get; set; }

        public Dictionary<string, CategorySettingModel> ElementCategorySettings { get; set; }

        /// <summary>
        /// Control each dimension behavior
        /// </summary>
        public List<DimensionSettingModel> DimensionSettings { get; set; }
    }
}
