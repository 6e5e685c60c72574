// Stand-in for Revit's Autodesk.Revit.DB.SpatialElementBoundaryOptions: options of reading a boundary.
namespace Autodesk.Revit.DB
{
    public class SpatialElementBoundaryOptions
    {
    }
}
