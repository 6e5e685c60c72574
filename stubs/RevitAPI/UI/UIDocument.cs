// Stand-in for Revit's Autodesk.Revit.UI.UIDocument.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }
}
