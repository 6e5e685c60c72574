// Stand-in for Revit's Autodesk.Revit.DB.MaterialNode: a material change during export.
namespace Autodesk.Revit.DB
{
    public class MaterialNode : RenderNode
    {

    }
}
