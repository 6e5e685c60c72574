// Stand-in for Revit's Autodesk.Revit.DB.DimensionStyleType: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum DimensionStyleType
    {
        Linear = 0,
        Angular = 1,
        Radial = 2,
        ArcLength = 3,
        SpotElevation = 4,
        SpotCoordinate = 5,
        SpotSlope = 6,
        LinearFixed = 7,
        Diameter = 8,
        AlignmentStationLabel = 9
    }
}
