// Stand-in for Revit's Autodesk.Revit.DB.Mechanical.Space: an MEP space.
namespace Autodesk.Revit.DB.Mechanical
{
    public class Space : Autodesk.Revit.DB.SpatialElement
    {
        /// <summary>A point is in the space when it lies in its bounding box (the stand-in keeps no volume).</summary>
        public bool IsPointInSpace(Autodesk.Revit.DB.XYZ point) =>
            BoundingBox != null && new Autodesk.Revit.DB.Outline(BoundingBox.Min, BoundingBox.Max).Contains(point, 1e-9);
    }
}
