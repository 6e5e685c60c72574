using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models;

namespace RalviNix.SchematicTools.Managers
{
    /// <summary>
    /// The document's views a schematic can be sent to.
    /// </summary>
    public class RevitViewManager
    {
        private readonly Document _document;

        public RevitViewManager(Document document)
        {
            _document = document;
        }

        public IEnumerable<RevitViewModel> GetDraftingViews() => GetViews<ViewDrafting>();

        public IEnumerable<RevitViewModel> Get3DViews() => GetViews<View3D>();

        /// <summary>
        /// View templates are left out. The list is sorted by name and built at once, so later
        /// changes to the document are not reflected in it.
        /// </summary>
        private IEnumerable<RevitViewModel> GetViews<T>() where T : View =>
            new FilteredElementCollector(_document).OfClass(typeof(T)).Cast<T>()
                .Where(v => !v.IsTemplate)
                .OrderBy(v => v.Name)
                .Select(v => new RevitViewModel { Id = v.Id.IntegerValue, Title = v.Name })
                .ToList();
    }
}
