// Stand-in for Revit's Autodesk.Revit.DB.RevitLinkInstance: a linked model placed in the document.
namespace Autodesk.Revit.DB
{
    public class RevitLinkInstance : Element
    {
        public Document LinkDocument { get; set; }

        public Document GetLinkDocument() => LinkDocument;

        public Transform GetTotalTransform() => Transform.Identity;
    }
}
