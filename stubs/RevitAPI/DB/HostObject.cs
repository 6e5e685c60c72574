// Stand-in for Revit's Autodesk.Revit.DB.HostObject: a wall, floor or roof.
namespace Autodesk.Revit.DB
{
    public class HostObject : Element
    {
        public Dictionary<ShellLayerType, List<Reference>> SideFaces { get; } = new Dictionary<ShellLayerType, List<Reference>>();
    }
}
