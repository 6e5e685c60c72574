using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Numerics;

namespace ExportProperties
{
    /// <summary>
    /// The rooms of the model and of its linked models.
    /// </summary>
    internal class RoomCollector
    {
        public RoomCollector(Document document)
        {
            Rooms = AreaCollector.Collect(document, BuiltInCategory.OST_Rooms).Select(p => new RoomInfo(p.Element, p.Kind)).ToList();
        }

        public IList<RoomInfo> Rooms { get; }
    }

    /// <summary>
    /// Elements of a category in the model (Laminar) and in its linked models (Turbulent).
    /// </summary>
    internal static class AreaCollector
    {
        public static IEnumerable<(Element Element, FlowRegime Kind)> Collect(Document document, BuiltInCategory category)
        {
            var own = new FilteredElementCollector(document).OfCategory(category).WhereElementIsNotElementType().Select(e => (e, FlowRegime.Laminar));
            var linked = new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                .Where(l => l.GetLinkDocument() != null)
                .SelectMany(l => new FilteredElementCollector(l.GetLinkDocument()).OfCategory(category).WhereElementIsNotElementType())
                .Select(e => (e, FlowRegime.Turbulent));
            return own.Concat(linked).ToList();
        }
    }
}
