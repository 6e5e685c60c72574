// Stand-in for Revit's Autodesk.Revit.DB.WallType: a wall type.
namespace Autodesk.Revit.DB
{
    public class WallType : ElementType
    {

    }
}
