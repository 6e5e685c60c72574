// Stand-in for Revit's Autodesk.Revit.DB.SpotDimensionType: a spot dimension type.
namespace Autodesk.Revit.DB
{
    public class SpotDimensionType : DimensionType
    {

    }
}
