/*
 * Adds a Selected flag to FamilyTypeModel for pick lists. It can wrap an existing FamilyTypeModel,
 * copying its name, category and category title, or be built from those values directly. Equality
 * and hashing defer to the base type.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models.SettingTemplate;

public class FamilyTypeSelectModel : FamilyTypeModel, IEquatable<FamilyTypeSelectModel>
{
    public FamilyTypeSelectModel() { }
    /// <summary>
    /// A null selection becomes false here, unlike the other constructor, which takes a plain bool.
    /// </summary>
    public FamilyTypeSelectModel(FamilyTypeModel type, bool? selected)
        : base(type.Name, type.Category, type.CategoryTitle)
    {
        Selected = selected ?? false;
    }
    public FamilyTypeSelectModel(string name,
                                 BuiltInCategory category,
                                 string categoryTitle,
                                 bool selected) : base(name, category, categoryTitle)
    {
        Selected = selected;
    }

    public bool Selected { get; set; }

    public bool Equals(FamilyTypeSelectModel? other)
    {
        return base.Equals(other);
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
