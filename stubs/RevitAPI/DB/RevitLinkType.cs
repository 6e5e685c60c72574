// Stand-in for Revit's Autodesk.Revit.DB.RevitLinkType: the type of a linked model.
namespace Autodesk.Revit.DB
{
    public class RevitLinkType : ElementType
    {
        public LinkedFileStatus Status { get; set; } = LinkedFileStatus.Loaded;
        public LinkedFileStatus GetLinkedFileStatus() => Status;
    }
}
