/*
 * Describes tag placement for one category, family, type or element: whether the tag rotates with
 * the component, an alternate placement with its distance, a point id, a direction string and
 * masked family types. MaskFamilyTypes starts null.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class TagSettingModel
    {
        public string ElementCategoryName { get; set; }
        public string FamilyName { get; set; }
        public string TypeName { get; set; }
        public int TypeId { get; set; }
        public int ElementId { get; set; }
        public bool FamilyRotateWithComponent { get; set; }
        public bool IsAlternateActive { get; set; }
        public double AlternateDistance { get; set; }
        public string PointId { get; set; }
        public string Direction { get; set; }
        public List<string> MaskFamilyTypes { get; set; }
    }
}
