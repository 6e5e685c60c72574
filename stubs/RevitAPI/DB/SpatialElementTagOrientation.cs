// Stand-in for Revit's Autodesk.Revit.DB.SpatialElementTagOrientation: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum SpatialElementTagOrientation
    {
        Horizontal = 0,
        Vertical = 1,
        Model = 2
    }
}
