// Stand-in for Revit's Autodesk.Revit.DB.Options: geometry extraction options.
namespace Autodesk.Revit.DB
{
    public class Options
    {
        public bool ComputeReferences { get; set; }
        public bool IncludeNonVisibleObjects { get; set; }
        public View View { get; set; }
    }
}
