// Stand-in for Revit's Autodesk.Revit.DB.FitDirectionType.
namespace Autodesk.Revit.DB
{
    public enum FitDirectionType
    {
        Horizontal = 0,
        Vertical = 1,
    }
}
