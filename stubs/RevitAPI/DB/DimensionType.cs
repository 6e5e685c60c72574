// Stand-in for Revit's Autodesk.Revit.DB.DimensionType: a dimension type.
namespace Autodesk.Revit.DB
{
    public class DimensionType : ElementType
    {
        public DimensionStyleType StyleType { get; set; } = DimensionStyleType.Linear;
    }
}
