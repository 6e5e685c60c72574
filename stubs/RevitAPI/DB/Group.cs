// Stand-in for Revit's Autodesk.Revit.DB.Group: a group of elements.
namespace Autodesk.Revit.DB
{
    public class Group : Element
    {
        public List<ElementId> MemberIds { get; } = new List<ElementId>();
        public IList<ElementId> GetMemberIds() => MemberIds;
    }
}
