// Stand-in for Revit's Autodesk.Revit.DB.SolidGeometry: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum SolidGeometry
    {
        Polymesh = 0,
        ACIS = 1
    }
}
