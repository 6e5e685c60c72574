// Stand-in for Revit's Autodesk.Revit.DB.TextNote: a text note placed in a view.
namespace Autodesk.Revit.DB
{
    public class TextNote : TextElement
    {
        public TextNoteType TextNoteType => Document?.GetElement(TypeId) as TextNoteType;
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId) =>
            document.Add(new TextNote { OwnerViewId = viewId, Coord = position, Text = text, Name = text, TypeId = typeId, Category = new Category(BuiltInCategory.OST_TextNotes) });

        public FormattedText FormattedText { get; set; }
        public FormattedText GetFormattedText() => FormattedText ?? new FormattedText(Text);
        public void SetFormattedText(FormattedText formattedText)
        {
            FormattedText = formattedText;
            Text = formattedText.GetPlainText();
        }
    }
}
