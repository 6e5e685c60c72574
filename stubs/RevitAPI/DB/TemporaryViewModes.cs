// Stand-in for Revit's Autodesk.Revit.DB.TemporaryViewModes: the temporary modes of a view.
namespace Autodesk.Revit.DB
{
    public class TemporaryViewModes
    {
        public void DeactivateAllModes() { }
    }
}
