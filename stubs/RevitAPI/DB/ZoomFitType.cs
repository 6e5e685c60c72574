// Stand-in for Revit's Autodesk.Revit.DB.ZoomFitType.
namespace Autodesk.Revit.DB
{
    public enum ZoomFitType
    {
        FitToPage = 0,
        Zoom = 1,
    }
}
