// Stand-in for Revit's Autodesk.Revit.DB.ConnectorType: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum ConnectorType
    {
        Invalid = 0,
        End = 1,
        Curve = 2,
        Physical = 19,
        Reference = 20,
        Logical = 64,
        MasterSurface = 128,
        NodeReference = 256,
        MasterSurfaceReference = 512,
        AnyEnd = 1 | 2 | 16,
        BlankEnd = 32
    }
}
