// Stand-in for Revit's Autodesk.Revit.DB.RevitLinkInstance: an instance of a linked model.
namespace Autodesk.Revit.DB
{
    public class RevitLinkInstance : Element
    {
        public Document LinkDocument { get; set; }
        public Transform TotalTransform { get; set; } = Transform.Identity;
        public Document GetLinkDocument() => LinkDocument;
        public Transform GetTotalTransform() => TotalTransform;
        public Transform GetTransform() => TotalTransform;
    }
}
