// Stand-in for Revit's Autodesk.Revit.DB.TextNote: a text note placed in a view.
namespace Autodesk.Revit.DB
{
    public class TextNote : TextElement
    {
        public TextNoteType TextNoteType => Document?.GetElement(TypeId) as TextNoteType;
        // As Revit does, a note is made only with a text note type of the document.
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId) =>
            document.GetElement(typeId) is TextNoteType
                ? document.Add(new TextNote { OwnerViewId = viewId, Coord = position, Text = text, Name = text, TypeId = typeId, Category = new Category(BuiltInCategory.OST_TextNotes) })
                : throw new Autodesk.Revit.Exceptions.ArgumentException("typeId is not a valid text note type.");

        public FormattedText FormattedText { get; set; }
        public FormattedText GetFormattedText() => FormattedText ?? new FormattedText(Text);
        public void SetFormattedText(FormattedText formattedText)
        {
            FormattedText = formattedText;
            Text = formattedText.GetPlainText();
        }
    }
}
