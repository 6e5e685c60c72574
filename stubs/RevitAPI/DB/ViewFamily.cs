// Stand-in for Revit's Autodesk.Revit.DB.ViewFamily.
namespace Autodesk.Revit.DB
{
    public enum ViewFamily
    {
        Invalid = 0,
        ThreeDimensional = 102,
        FloorPlan = 109,
        CeilingPlan = 110,
        Section = 113,
        Detail = 114,
        Elevation = 115,
        Drafting = 116
    }
}
