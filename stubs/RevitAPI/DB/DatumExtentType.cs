// Stand-in for Revit's Autodesk.Revit.DB.DatumExtentType: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum DatumExtentType
    {
        Model = 0,
        ViewSpecific = 1
    }
}
