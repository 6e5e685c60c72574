/*
 * Describes one dimension setting: a style, one first reference paired with any number of second
 * references, and the element types it applies to, given as integers.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    using System.Collections.Generic;

    public class DimensionSettingJsonModel
    {
        public DimensionStyleJsonModel DimensionStyle { get; set; }
        public DimensionReferenceJsonModel FirstReference { get; set; }
        /// <summary>
        /// Declared as IList, so any list implementation can be assigned; like the other
        /// references, it stays null until set.
        /// </summary>
        public IList<int> ElementTypes { get; set; }
        public IList<DimensionReferenceJsonModel> SecondReferences { get; set; }
    }
}
