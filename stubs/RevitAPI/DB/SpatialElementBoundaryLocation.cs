// Stand-in for Revit's Autodesk.Revit.DB.SpatialElementBoundaryLocation: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum SpatialElementBoundaryLocation
    {
        Finish = 0,
        Center = 1,
        CoreBoundary = 2,
        CoreCenter = 3
    }
}
