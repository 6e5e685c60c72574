// Stand-in for Revit's Autodesk.Revit.DB.TextNoteType: a text note type.
namespace Autodesk.Revit.DB
{
    public class TextNoteType : ElementType
    {

    }
}
