// Stand-in for Revit's Autodesk.Revit.DB.RenderNodeAction: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum RenderNodeAction
    {
        Proceed = 0,
        Skip = 1
    }
}
