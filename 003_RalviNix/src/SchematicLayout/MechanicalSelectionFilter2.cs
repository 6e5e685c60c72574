/*
 * Filters picks to elements in a fixed set of built-in categories and tags the result as a
 * fabrication-part schematic. AllowElement matches an element's integer category id against the
 * list, and AllowReference refuses every reference.
 */
using System.Collections.Generic;
using System.Linq;
using App.Spreadsheets;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace SchematicLayout
{
    internal class MechanicalSelectionFilter2 : ISchematicSelectionFilter, ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // The property builds a new list on every call, which is then scanned in order. When
            // Category is null, the right side is a null int?, so no comparison matches and the
            // element is refused.
            return MechanicalElementsCategories.Any(e => (int)e == elem.Category?.Id.IntegerValue);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Any reference-level pick fails this filter.
            return false;
        }

        /// <summary>
        /// The raw negative casts have no named member here, but they are compared by integer value
        /// like the others.
        /// </summary>
        private List<BuiltInCategory> MechanicalElementsCategories
        {
            get 
            {
                return new List<BuiltInCategory>
                { 
                    BuiltInCategory.OST_FabricationDuctwork,//-2008193
                    BuiltInCategory.OST_FabricationPipework,//-2008208
                    (BuiltInCategory)(-2008198),//-2008198
                    (BuiltInCategory)(-2008221),//-2008221
                    BuiltInCategory.OST_DuctTerminal,//-2008013
                    BuiltInCategory.OST_MechanicalEquipment,//-2001140
                    BuiltInCategory.OST_FlexDuctCurves,//-2008020
                    BuiltInCategory.OST_PlumbingFixtures,//-2001160
                    BuiltInCategory.OST_Sprinklers,//-2008099
                    BuiltInCategory.OST_FlexPipeCurves//-2008050
                };
            }
        }

        public SchematicType SchematicType => SchematicType.FabricationPart;
    }
}
