// Stand-in for Revit's Autodesk.Revit.DB.ProjectLocation: the project location: the transform of shared coordinates.
namespace Autodesk.Revit.DB
{
    public class ProjectLocation
    {
        public Transform TotalTransform { get; set; } = Transform.Identity;
        public Transform GetTotalTransform() => TotalTransform;
    }
}
