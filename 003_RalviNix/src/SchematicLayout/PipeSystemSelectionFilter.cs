/*
 * Limits picks to elements whose category id is in a fixed list of piping and plumbing categories,
 * refuses every reference, and tags the selection as a pipe-system schematic.
 */
using System.Collections.Generic;
using System.Linq;
using App.Spreadsheets;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace SchematicLayout
{
    internal class PipeSystemSelectionFilter : ISchematicSelectionFilter, ISelectionFilter
    {
        /// <summary>
        /// The list is built once per filter instance and never changes. The raw casts are matched
        /// by integer value like the named members.
        /// </summary>
        private readonly List<BuiltInCategory> _namesList = new List<BuiltInCategory>()
        {
            BuiltInCategory.OST_MechanicalEquipment,//-2001140
            BuiltInCategory.OST_PipeCurves,//-2008044
            BuiltInCategory.OST_PipeAccessory,//-2008055
            BuiltInCategory.OST_PipeFitting,//-2008049
            BuiltInCategory.OST_PlumbingFixtures,//-2001160
            BuiltInCategory.OST_Sprinklers,//-2008099
            BuiltInCategory.OST_FlexPipeCurves,//-2008050
            BuiltInCategory.OST_PipeInsulations,//-2008122
            (BuiltInCategory)(-2008073),//-2008073
            (BuiltInCategory)(-2008071),//-2008071
            (BuiltInCategory)(-2008070)//-2008070
        };


        public bool AllowElement(Element elem)
        {
            // An element with no category gives a null id, matches nothing and is refused.
            return _namesList.Any(e => (int)e == elem.Category?.Id.IntegerValue);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

        /// <summary>
        /// The schematic type is fixed, whatever elements pass AllowElement.
        /// </summary>
        public SchematicType SchematicType => SchematicType.PipeSystem;
    }
}
