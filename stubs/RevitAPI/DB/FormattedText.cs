// Stand-in for Revit's Autodesk.Revit.DB.FormattedText: the text of a note with its character formatting.
namespace Autodesk.Revit.DB
{
    public class FormattedText
    {
        public FormattedText(string text)
        {
            Text = text;
        }
        public string Text { get; private set; }
        public bool AllCaps { get; private set; }
        public string GetPlainText() => Text;
        public FormatStatus GetAllCapsStatus() => AllCaps ? FormatStatus.All : FormatStatus.None;
        public void SetAllCapsStatus(bool allCaps) => AllCaps = allCaps;
    }
}
