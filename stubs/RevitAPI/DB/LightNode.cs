// Stand-in for Revit's Autodesk.Revit.DB.LightNode: a light during export.
namespace Autodesk.Revit.DB
{
    public class LightNode : RenderNode
    {

    }
}
