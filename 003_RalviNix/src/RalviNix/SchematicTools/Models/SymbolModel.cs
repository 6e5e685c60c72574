using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Models
{
    /// <summary>
    /// A symbol offered for a category: the detail component family drawn for it and its preview.
    /// </summary>
    public class SymbolModel
    {
        public string Title { get; set; }
        public BuiltInCategory Category { get; set; }
        public string DetailComponentPath { get; set; }
        public string DetailComponentName { get; set; }
        public string ImagePath { get; set; }
    }
}
