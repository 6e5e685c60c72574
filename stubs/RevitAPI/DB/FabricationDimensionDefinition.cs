// Stand-in for Revit's Autodesk.Revit.DB.FabricationDimensionDefinition: a dimension of a fabrication part.
namespace Autodesk.Revit.DB
{
    public class FabricationDimensionDefinition
    {
        public FabricationDimensionDefinition(string name, FabricationDimensionUnitType unitType, FabricationDimensionType type = FabricationDimensionType.Standard)
        {
            Name = name;
            UnitType = unitType;
            Type = type;
        }
        public string Name { get; }
        public FabricationDimensionUnitType UnitType { get; }
        public FabricationDimensionType Type { get; }
    }
}
