// Stand-in for Revit's Autodesk.Revit.DB.ConnectorType.
namespace Autodesk.Revit.DB
{
    public enum ConnectorType
    {
        Invalid = 0,
        End = 1,
        Curve = 2,
        Physical = 19,
        Logical = 64,
        Reference = 128,
        MasterSurface = 4,
        NonEnd = 254,
        AnyEnd = 129,
        BlankEnd = 17,
    }
}
