// Stand-in for Revit's Autodesk.Revit.ApplicationServices.Application: the session's identity and tolerances.
namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public string LoginUserId { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;
        public double ShortCurveTolerance { get; set; } = 0.00256;
        public string VersionNumber { get; set; } = "2026";
        public string VersionName { get; set; } = "2026";
    }
}
