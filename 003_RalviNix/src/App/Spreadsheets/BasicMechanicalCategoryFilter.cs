/*
 * Lets the user pick whole elements in seven duct and mechanical built-in categories and refuses
 * every pick by reference. During an interactive pick, Revit asks AllowElement about each
 * candidate element.
 */
namespace App.Spreadsheets
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI.Selection;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Allows selecting elements of the basic duct categories.
    /// </summary>
    internal class BasicMechanicalCategoryFilter : ISelectionFilter
    {
        /// <param name="elem"></param>
        /// <returns></returns>
        public bool AllowElement(Element elem)
        {
            // The category's integer id is compared with each enum value. An element with no
            // category yields a null id, which matches nothing, so it is rejected.
            return this.MechanicalElementsCategories.Any(category => (int)category == elem.Category?.Id.IntegerValue);
        }

        /// <param name="reference"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool AllowReference(Reference reference, XYZ position)
        {
            // Returning false for every reference means faces, edges and points cannot be picked,
            // only elements.
            return false;
        }

        private List<BuiltInCategory> MechanicalElementsCategories
        {
            get
            {
                // A new list is built on each read, so every AllowElement call allocates it again.
                return new List<BuiltInCategory>()
                {
          BuiltInCategory.OST_DuctCurves,
          BuiltInCategory.OST_DuctAccessory,
          BuiltInCategory.OST_DuctFitting,
          BuiltInCategory.OST_DuctTerminal,
          BuiltInCategory.OST_MechanicalEquipment,
          BuiltInCategory.OST_FlexDuctCurves,
          BuiltInCategory.OST_FabricationDuctwork
                };
            }
        }
    }
}
