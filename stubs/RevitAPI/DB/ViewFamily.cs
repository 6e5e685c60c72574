// Stand-in for Revit's Autodesk.Revit.DB.ViewFamily: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum ViewFamily
    {
        Invalid = 0,
        ThreeDimensional = 102,
        FloorPlan = 109,
        CeilingPlan = 110,
        Section = 113,
        Drafting = 108,
        Detail = 114,
        Elevation = 115,
    }
}
