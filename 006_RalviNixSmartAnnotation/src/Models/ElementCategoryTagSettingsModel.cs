/*
 * Pairs a category, fixed at construction, with its tag settings and a manual-preferred-locations
 * flag; TagSettings stays null until it is assigned.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Models
{
    public class ElementCategoryTagSettingsModel
    {
        public List<TagSettingModel> TagSettings { get; set; }
        public ElementCategoryModel Category { get; }
        public bool ManualPreferredLocations { get; set; }

        public ElementCategoryTagSettingsModel(ElementCategoryModel category)
        {
            Category = category;
        }
    }
}
