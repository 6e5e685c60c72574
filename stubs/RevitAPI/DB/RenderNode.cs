// Stand-in for Revit's Autodesk.Revit.DB.RenderNode: a node handed to an export context.
namespace Autodesk.Revit.DB
{
    public class RenderNode
    {
    }
}
