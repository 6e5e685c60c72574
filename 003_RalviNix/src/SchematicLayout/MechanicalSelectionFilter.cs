/*
 * A selection filter for the duct-system schematic. It accepts whole elements in six duct and
 * mechanical categories and refuses every reference. Through ISchematicSelectionFilter it also
 * reports SchematicType.DuctSystem.
 */
namespace SchematicLayout
{
    using App.Spreadsheets;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI.Selection;
    using RalviNix.SchematicTools.Models.Schematic.Graph;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Allows selecting duct system elements only.
    /// </summary>
    internal class MechanicalSelectionFilter : ISchematicSelectionFilter, ISelectionFilter
    {
        /// <param name="elem"></param>
        /// <returns></returns>
        public bool AllowElement(Element elem)
        {
            // An element without a category compares against a null id and is rejected.
            return this.MechanicalElementsCategories.Any(category => (int)category == elem.Category?.Id.IntegerValue);
        }

        /// <param name="reference"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool AllowReference(Reference reference, XYZ position)
        {
            // No face, edge or point references pass, so only whole elements can be picked.
            return false;
        }

        private List<BuiltInCategory> MechanicalElementsCategories
        {
            get
            {
                // Fabrication ductwork is not in this list, unlike the seven-category filter in
                // App.Spreadsheets, so fabrication duct parts cannot be selected. The list is
                // rebuilt on every read.
                return new List<BuiltInCategory>()
                {
                    BuiltInCategory.OST_DuctCurves,
                    BuiltInCategory.OST_DuctAccessory,
                    BuiltInCategory.OST_DuctFitting,
                    BuiltInCategory.OST_DuctTerminal,
                    BuiltInCategory.OST_MechanicalEquipment,
                    BuiltInCategory.OST_FlexDuctCurves
                };
            }
        }

        /// <inheritdoc />
        public SchematicType SchematicType => SchematicType.DuctSystem;
    }
}
