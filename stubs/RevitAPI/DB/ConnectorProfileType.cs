// Stand-in for Revit's Autodesk.Revit.DB.ConnectorProfileType.
namespace Autodesk.Revit.DB
{
    public enum ConnectorProfileType
    {
        Invalid = -1,
        Round = 0,
        Rectangular = 1,
        Oval = 2,
    }
}
