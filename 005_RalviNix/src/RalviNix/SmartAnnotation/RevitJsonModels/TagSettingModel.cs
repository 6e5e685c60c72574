/*
 * Collects one tag setting: lookup key, category, family and type names with their ids, rotation
 * and alternate-placement options, host overlap, leader mode, point and direction strings, mask
 * family types and a per-rack flag.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class TagSettingModel
    {
        public string LookupKey { get; set; }
        public string ElementCategoryName { get; set; }
        public string FamilyName { get; set; }
        public string TypeName { get; set; }
        /// <summary>
        /// TypeId and ElementId are long here, unlike the int ids in ElementTypeModel and
        /// IndependentTagModel, so values copied between them may need narrowing.
        /// </summary>
        public long TypeId { get; set; }
        public long ElementId { get; set; }
        public bool FamilyRotateWithComponent { get; set; }
        public bool IsAlternateActive { get; set; }
        public double AlternateDistance { get; set; }
        public bool AllowTagOverlapHost { get; set; }
        public string TagLeaderMode { get; set; }
        public string PointId { get; set; }
        public string Direction { get; set; }
        /// <summary>
        /// Null until set, so readers must handle a missing list as well as an empty one.
        /// </summary>
        public List<string> MaskFamilyTypes { get; set; }
        public bool SingleTagPerRack { get; set; }
    }
}
