using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using Numerics;

namespace ExportProperties
{
    /// <summary>
    /// K value of a node's family from the symbol settings (read at the first calculation); null
    /// when the settings hold none.
    /// </summary>
    internal class TotalFittingLossCoefficient
    {
        private readonly System.Lazy<ILookup<BuiltInCategory, FamilyModel>> _families;

        public TotalFittingLossCoefficient(Document document)
        {
            _families = new System.Lazy<ILookup<BuiltInCategory, FamilyModel>>(() =>
            {
                using (var settings = new SchematicExporter(document))
                {
                    return settings.BuildCategories().SelectMany(c => c.Families.Select(f => (c.Category, f))).ToLookup(p => p.Category, p => p.f);
                }
            });
        }

        public double? Calculate(ISchematicNode node)
        {
            if (node.Category == null)
                return null;
            return _families.Value[(BuiltInCategory)node.Category.Id.IntegerValue].FirstOrDefault(f => f.Title == node.FamilyName)?.KValue;
        }
    }
}
