// Stand-in for Revit's Autodesk.Revit.DB.DimensionShape: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum DimensionShape
    {
        Linear = 0,
        Angular = 1,
        Radial = 2,
        ArcLength = 3,
        SpotElevation = 4,
        SpotCoordinate = 5,
        SpotSlope = 6,
        Diameter = 7,
        AlignmentStationLabel = 8,
        Unknown = 100
    }
}
