using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Models
{
    /// <summary>
    /// A page of the symbol settings: one category and its families.
    /// </summary>
    internal class CategoryItem
    {
        public BuiltInCategory Category { get; set; }
        public string Title { get; set; }
        public List<FamilyItem> Families { get; set; }
    }
}
