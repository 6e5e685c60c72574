// Stand-in for Revit's Autodesk.Revit.DB.ConnectorType: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum ConnectorType
    {
        Invalid = 0,
        End = 1,
        Curve = 2,
        MasterSurface = 4,
        BlankEnd = 17,
        Physical = 19,
        Logical = 64,
        Reference = 128,
        AnyEnd = 129,
        NodeReference = 256,
        MasterSurfaceReference = 512
    }
}
