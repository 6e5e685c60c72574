/*
 * Holds the numbering prefix, start value, suffix and last counter as strings, with a minimum
 * length threshold and the categories they apply to; no parsing or range checks happen here.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class NumberingSettingModel
    {
        public string NumberingPrefix { get; set; }
        public string NumberingStartWith { get; set; }
        public string NumberingSuffix { get; set; }
        public string LastCounterValue { get; set; }
        public double MinLengthToIgnore { get; set; }
        public List<ElementCategoryModel> Categories { get; set; }
    }
}
