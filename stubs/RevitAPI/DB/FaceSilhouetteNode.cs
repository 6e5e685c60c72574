// Stand-in for Revit's Autodesk.Revit.DB.FaceSilhouetteNode: a face silhouette (2D contexts).
namespace Autodesk.Revit.DB
{
    public class FaceSilhouetteNode : RenderNode
    {
        public LineProperties LineProperties { get; } = new LineProperties();
    }
}
