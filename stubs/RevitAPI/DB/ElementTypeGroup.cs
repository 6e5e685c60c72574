// Stand-in for Revit's Autodesk.Revit.DB.ElementTypeGroup: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum ElementTypeGroup
    {
        TextNoteType
    }
}
