/*
 * Names an element filter by Id. Equality and hashing use only Id, so two instances with the same
 * Id match whatever their Name, and null never matches.
 */
namespace RalviNix.SmartAnnotation.Models.SettingTemplate;

public class ElementFilterModel : IEquatable<ElementFilterModel>
{
    public long Id { get; set; }
    public string Name { get; set; }

    public ElementFilterModel(long id, string name)
    {
        Id = id;
        Name = name;
    }

    public bool Equals(ElementFilterModel? other)
    {
        return other?.Id == Id;
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }
}
