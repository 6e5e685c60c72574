// Stand-in for Revit's Autodesk.Revit.DB.Leader: a leader of a text note.
namespace Autodesk.Revit.DB
{
    public class Leader
    {
        public XYZ Anchor { get; set; } = XYZ.Zero;
        public XYZ Elbow { get; set; } = XYZ.Zero;
        public XYZ End { get; set; } = XYZ.Zero;
    }
}
