// Stand-in for Revit's Autodesk.Revit.DB.MultiSegmentGrid: a grid made of several segments.
namespace Autodesk.Revit.DB
{
    public class MultiSegmentGrid : Element
    {
        public List<ElementId> GridIds { get; } = new List<ElementId>();
        public ISet<ElementId> GetGridIds() => new HashSet<ElementId>(GridIds);
    }
}
