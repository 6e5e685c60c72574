using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Models
{
    /// <summary>
    /// A category with its families' settings and its default symbol.
    /// </summary>
    public class CategoryModel
    {
        public BuiltInCategory Category { get; set; }
        public string Title { get; set; }
        public List<FamilyModel> Families { get; set; }
        public SymbolModel DefaultSymbol { get; set; }
    }
}
