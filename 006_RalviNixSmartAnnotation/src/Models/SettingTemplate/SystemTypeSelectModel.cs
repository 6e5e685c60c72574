/*
 * Pairs a system type id and name with a selection flag. The three-argument constructor turns a
 * null selection into false, and equality and hashing use only Id.
 */
namespace RalviNix.SmartAnnotation.Models.SettingTemplate;

public class SystemTypeSelectModel : IEquatable<SystemTypeSelectModel>
{
    public long Id { get; set; }
    public string Name { get; set; }
    public bool Selected { get; set; }

    public SystemTypeSelectModel() { }

    public SystemTypeSelectModel(long id, string name, bool? selected)
    {
        Id = id;
        Name = name;
        Selected = selected ?? false;
    }

    public bool Equals(SystemTypeSelectModel? other)
    {
        return Id.Equals(other.Id);
    }
    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }
}
