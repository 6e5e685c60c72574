// Stand-in for Revit's Autodesk.Revit.DB.ExtensibleStorage.FieldBuilder: sets options of a field being built.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class FieldBuilder
    {
    }
}
