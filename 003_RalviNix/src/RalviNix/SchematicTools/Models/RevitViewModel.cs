/*
 * Pairs an integer id with a title for a Revit view.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Models
{
    public class RevitViewModel
    {
        public int Id { get; set; }
        public string Title { get; set; }

        public RevitViewModel()
        {
        }
    }
}
