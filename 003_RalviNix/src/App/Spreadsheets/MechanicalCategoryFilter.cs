namespace App.Spreadsheets
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI.Selection;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Allows selecting elements of the mechanical and plumbing categories.
    /// </summary>
    internal class MechanicalCategoryFilter : ISelectionFilter
    {
        /// <summary>
        /// Category values are kept numeric; the first seven match the basic filter, the rest
        /// extend it.
        /// </summary>
        private readonly List<BuiltInCategory> categories = new List<BuiltInCategory>()
      {
        (BuiltInCategory)(-2008000),
        (BuiltInCategory)(-2008016),
        (BuiltInCategory)(-2008010),
        (BuiltInCategory)(-2008013),
        (BuiltInCategory)(-2001140),
        (BuiltInCategory)(-2008020),
        (BuiltInCategory)(-2008193),
        (BuiltInCategory)(-2008044),
        (BuiltInCategory)(-2008055),
        (BuiltInCategory)(-2008049),
        (BuiltInCategory)(-2001160),
        (BuiltInCategory)(-2008099),
        (BuiltInCategory)(-2008050),
        (BuiltInCategory)(-2008208),
        (BuiltInCategory)(-2008122),
        (BuiltInCategory)(-2008073),
        (BuiltInCategory)(-2008071),
        (BuiltInCategory)(-2008070),
        (BuiltInCategory)(-2008221)
      };

        /// <param name="elem"></param>
        /// <returns></returns>
        public bool AllowElement(Element elem)
        {
            // Elements without a category never match.
            return this.categories.Any(category => (int)category == elem.Category?.Id.IntegerValue);
        }

        /// <param name="reference"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool AllowReference(Reference reference, XYZ position)
        {
            // References are never allowed, so only whole elements can be picked.
            return false;
        }
    }
}
