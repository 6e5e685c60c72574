// Stand-in for Revit's Autodesk.Revit.DB.RPCNode: an RPC object during export.
namespace Autodesk.Revit.DB
{
    public class RPCNode : RenderNode
    {

    }
}
