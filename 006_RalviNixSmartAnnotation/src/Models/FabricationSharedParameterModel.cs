/*
 * Describes a shared parameter tied to a fabrication service and dimension. Because the
 * constructor is private, instances come from the factories: one reads an existing
 * SharedParameterElement, one copies type details from a FabricationDimensionModel, and one sets
 * only the three names. Identity is the triple of ParameterName, Service and Dimension; all other
 * properties are ignored by Equals and GetHashCode.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

public class FabricationSharedParameterModel
{
    public const string ParametersPrefix = "SNO_";

    private FabricationSharedParameterModel(string parameterName, string service, string dimension)
    {
        ParameterName = parameterName;
        Service = service;
        Dimension = dimension;
    }

    public string Service { get; set; }

    public string Dimension { get; set; }

    public string DimensionType { get; set; }

    public FabricationDimensionUnitType UnitType { get; set; }

    public string ParameterName { get; set; }

    public BuiltInCategory Category { get; set; }

    public Guid Guid { get; set; }

    public bool ShouldHideWhenNoValue { get; set; }

    public bool NeedsSchemaMigration { get; set; }

    public override int GetHashCode()
    {
        // Hashes the three key fields joined by underscores, matching the fields Equals compares.
        // Different triples can produce the same text, e.g. a_b, c and a, b_c both give a_b_c, but
        // that only collides the hashes because Equals compares each field separately.
        return (ParameterName + "_" + Service + "_" + Dimension).GetHashCode();
    }

    public override bool Equals(object? obj)
    {
        if (obj is not FabricationSharedParameterModel other) return false;

        return other.ParameterName == ParameterName
               && other.Service == Service
               && other.Dimension == Dimension;
    }

    public static FabricationSharedParameterModel CreateFromParameterElement(SharedParameterElement parameterType,
        string service,
        string dimension)
    {
        var item = new FabricationSharedParameterModel(parameterType.Name, service, dimension)
        {
            Guid = parameterType.GuidValue, ShouldHideWhenNoValue = parameterType.ShouldHideWhenNoValue()
        };

        // UnitType is set only for Angle or Length data types; any other type, or a missing
        // definition, leaves it at the enum's default value.
        var internalDefinition = parameterType.GetDefinition();
        if (internalDefinition != null)
        {
            var spec = internalDefinition.GetDataType();
            if (spec == SpecTypeId.Angle)
                item.UnitType = FabricationDimensionUnitType.Angle;
            else if (spec == SpecTypeId.Length) item.UnitType = FabricationDimensionUnitType.Length;
        }

        return item;
    }

    public static FabricationSharedParameterModel Create(string parameterName, string serviceName,
        FabricationDimensionModel dimension, BuiltInCategory category)
    {
        // Stores the dimension's Type as its enum member name, along with its unit type and the
        // given category.
        var item = new FabricationSharedParameterModel(parameterName, serviceName, dimension.Name)
        {
            DimensionType = dimension.Type.ToString(), UnitType = dimension.UnitType, Category = category
        };
        return item;
    }

    /// <summary>
    /// Leaves Guid, UnitType, DimensionType, Category and both flags at their default values.
    /// </summary>
    public static FabricationSharedParameterModel Create(string parameterName, string service, string dimension)
    {
        return new FabricationSharedParameterModel(parameterName, service, dimension);
    }
}
