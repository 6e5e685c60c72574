using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Models
{
    /// <summary>
    /// Stored settings of the families of one category.
    /// </summary>
    public class CategoryJsonModel
    {
        public BuiltInCategory Category { get; set; }
        public List<FamilyJsonModel> Families { get; set; } = new List<FamilyJsonModel>();

        public static CategoryJsonModel Default(BuiltInCategory category) => new CategoryJsonModel { Category = category };
    }
}
