using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace ExportProperties
{
    /// <summary>
    /// Length a fitting adds to the friction path, as LengthCalculator measures it.
    /// </summary>
    internal class FittingLengthCalculator : LengthCalculator
    {
        public FittingLengthCalculator(Document document) : base(document)
        {
        }

        public double? Calculate(ISchematicNode node) => GetLength(node);
    }
}
