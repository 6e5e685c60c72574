/*
 * Links a built-in category number to a list of element type ids; the list starts null.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class ElementCategoryModel
    {
        public int BuiltInCategoryId { get; set; }
        public List<int> ElementTypesId { get; set; }
    }
}
