// Stand-in for Revit's Autodesk.Revit.DB.DimensionType: a dimension type.
namespace Autodesk.Revit.DB
{
    public class DimensionType : ElementType
    {
        public DimensionStyleType StyleType { get; set; } = DimensionStyleType.Linear;

        public FormatOptions UnitsFormatOptions { get; set; } = new FormatOptions { UseDefault = true };
        public ForgeTypeId SpecTypeId { get; set; } = Autodesk.Revit.DB.SpecTypeId.Length;
        public FormatOptions GetUnitsFormatOptions() => UnitsFormatOptions;
        public ForgeTypeId GetSpecTypeId() => SpecTypeId;
    }
}
