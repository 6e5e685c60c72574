/*
 * Copies the name, type and unit type of a fabrication dimension definition. Equality and hashing
 * use Name alone, so definitions that share a name but differ in type or unit collapse into one
 * entry in a set.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

public class FabricationDimensionModel : IFabricationDimensionName
{
    public FabricationDimensionModel()
    {
    }

    public FabricationDimensionModel(FabricationDimensionDefinition dimensionDefinition)
    {
        Name = dimensionDefinition.Name;
        Type = dimensionDefinition.Type;
        UnitType = dimensionDefinition.UnitType;
    }

    public string Name { get; set; }

    public FabricationDimensionType Type { get; set; }

    public FabricationDimensionUnitType UnitType { get; set; }

    public override int GetHashCode()
    {
        // Name must be set before hashing; after the parameterless constructor a null Name throws
        // here.
        return Name.GetHashCode();
    }

    public override bool Equals(object? obj)
    {
        if (obj is not FabricationDimensionModel other) return false;
        return other.Name == Name;
    }
}
