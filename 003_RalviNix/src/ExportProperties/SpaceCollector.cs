using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ExportProperties
{
    /// <summary>
    /// The MEP spaces of the model and of its linked models.
    /// </summary>
    internal class SpaceCollector
    {
        public SpaceCollector(Document document)
        {
            Spaces = AreaCollector.Collect(document, BuiltInCategory.OST_MEPSpaces).Select(p => new SpaceInfo(p.Element, p.Kind)).ToList();
        }

        public IList<SpaceInfo> Spaces { get; }
    }
}
