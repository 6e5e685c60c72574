// Stand-in for Revit's Autodesk.Revit.DB.Options: how geometry is extracted.
namespace Autodesk.Revit.DB
{
    public class Options
    {
        public View View { get; set; }
        public bool ComputeReferences { get; set; }
    }
}
