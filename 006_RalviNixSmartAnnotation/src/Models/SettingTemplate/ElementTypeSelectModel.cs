/*
 * Records an element type's id, names and a selection flag, built either from an IElementType or
 * from an ElementTypeSelect. Both public paths funnel into the private constructor, which turns a
 * null selection into false. Equality and hashing use only Id, so Name, the type names and
 * Selected play no part.
 */
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate;

public class ElementTypeSelectModel : IEquatable<ElementTypeSelectModel>
{
    public long Id { get; set; }
    public string Name { get; set; }
    public string FamilyName { get; set; }
    public string TypeName { get; set; }
    public bool Selected { get; set; }

    public ElementTypeSelectModel() { }
    /// <summary>
    /// Arguments go to the private constructor as type name then family name, the reverse of the
    /// property declaration order, so keep that order when adding callers.
    /// </summary>
    public ElementTypeSelectModel(IElementType elementType, bool? selected)
        : this(elementType.Id,
            elementType.Name,
            elementType.TypeName,
            elementType.FamilyName,
            selected)
    { }
    public ElementTypeSelectModel(ElementTypeSelect t)
        : this(t.Id, t.Name, t.TypeName, t.FamilyName, t.Selected)
    { }
    private ElementTypeSelectModel(long id,
                                   string name,
                                   string typeName,
                                   string familyName,
                                   bool? selected)
    {
        Id = id;
        Name = name;
        TypeName = typeName;
        FamilyName = familyName;
        Selected = selected ?? false;
    }

    public bool Equals(ElementTypeSelectModel? other)
    {
        return Id.Equals(other.Id);
    }
    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }
}
