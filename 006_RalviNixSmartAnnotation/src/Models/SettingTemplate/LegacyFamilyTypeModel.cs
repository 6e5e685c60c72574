/*
 * Adds a nullable Selected flag to FamilyTypeModel; equality and hashing defer entirely to the
 * base type.
 */
namespace RalviNix.SmartAnnotation.Models.SettingTemplate;

public class LegacyFamilyTypeModel : FamilyTypeModel
{
    public bool? Selected { get; set; }
    public bool Equals(LegacyFamilyTypeModel? other)
    {
        return base.Equals(other);
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
