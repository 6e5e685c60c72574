// Stand-in for Revit's Autodesk.Revit.DB.TagMode: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum TagMode
    {
        TM_ADDBY_CATEGORY = 0,
        TM_ADDBY_MULTICATEGORY = 1,
        TM_ADDBY_MATERIAL = 2
    }
}
