// Stand-in for Revit's Autodesk.Revit.DB.HostObjectUtils: faces of host objects.
namespace Autodesk.Revit.DB
{
    public static class HostObjectUtils
    {
        /// <summary>The side faces the host or a test gave the wall, by side.</summary>
        public static IList<Reference> GetSideFaces(HostObject hostObject, ShellLayerType shellLayerType) =>
            hostObject.SideFaces.TryGetValue(shellLayerType, out var faces) ? faces : new List<Reference>();
    }
}
