// Stand-in for Revit's Autodesk.Revit.DB.Settings: the document settings: its categories.
namespace Autodesk.Revit.DB
{
    public class Settings
    {
        public Categories Categories { get; } = new Categories();
    }
}
