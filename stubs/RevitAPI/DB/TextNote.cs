// Stand-in for Revit's Autodesk.Revit.DB.TextNote: a text placed in a view.
namespace Autodesk.Revit.DB
{
    public class TextNote : Element
    {
        public string Text { get; set; }
        public XYZ Coord { get; set; }

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId) =>
            document.Add(new TextNote { Text = text, Coord = position, Name = text, OwnerViewId = viewId, TypeId = typeId, Category = new Category(BuiltInCategory.OST_TextNotes) });
    }
}
