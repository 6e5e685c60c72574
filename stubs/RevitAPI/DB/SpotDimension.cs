// Stand-in for Revit's Autodesk.Revit.DB.SpotDimension: a spot elevation or coordinate.
namespace Autodesk.Revit.DB
{
    public class SpotDimension : Dimension
    {

    }
}
