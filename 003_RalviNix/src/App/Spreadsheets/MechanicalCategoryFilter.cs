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
        /// The first seven categories match the basic filter, the rest extend it; the last four
        /// are kept numeric.
        /// </summary>
        private readonly List<BuiltInCategory> categories = new List<BuiltInCategory>()
      {
        BuiltInCategory.OST_DuctCurves,
        BuiltInCategory.OST_DuctAccessory,
        BuiltInCategory.OST_DuctFitting,
        BuiltInCategory.OST_DuctTerminal,
        BuiltInCategory.OST_MechanicalEquipment,
        BuiltInCategory.OST_FlexDuctCurves,
        BuiltInCategory.OST_FabricationDuctwork,
        BuiltInCategory.OST_PipeCurves,
        BuiltInCategory.OST_PipeAccessory,
        BuiltInCategory.OST_PipeFitting,
        BuiltInCategory.OST_PlumbingFixtures,
        BuiltInCategory.OST_Sprinklers,
        BuiltInCategory.OST_FlexPipeCurves,
        BuiltInCategory.OST_FabricationPipework,
        BuiltInCategory.OST_PipeInsulations,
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
