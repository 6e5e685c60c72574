// Stand-in for Revit's Autodesk.Revit.DB.ExportUnit: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum ExportUnit
    {
        Default = 0,
        Inch = 1,
        Foot = 2,
        Millimeter = 3,
        Centimeter = 4,
        Meter = 5
    }
}
