using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Models.Schematic.Repository;

namespace ExportProperties
{
    /// <summary>
    /// Length of a node's element (internal feet): its curve, or for a fitting the longest distance
    /// between its connectors; null without either.
    /// </summary>
    internal class LengthCalculator
    {
        private readonly IElementRepository _repository;

        public LengthCalculator(Document document)
        {
            _repository = new ElementRepository(document);
        }

        public double? GetLength(ISchematicNode node)
        {
            var element = _repository.GetElement(node.Id);
            if (element?.Location is LocationCurve curve)
                return curve.Curve.Length;

            var origins = element?.GetConnectors().Select(c => c.Origin).ToList();
            if (origins == null || origins.Count < 2)
                return null;
            return origins.SelectMany(a => origins.Select(b => a.DistanceTo(b))).Max();
        }
    }
}
