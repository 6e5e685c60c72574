/*
 * Models a family type by name and category, adds a text-element subtype, and supplies a comparer
 * for IElementType keyed on Id. FamilyTypeModel equality uses Name and Category only and ignores
 * CategoryTitle and Linked. The object overload also requires the exact runtime type, so a base
 * instance never equals a TextElementFamilyTypeModel holding the same values.
 */
using System;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

public class TextElementFamilyTypeModel : FamilyTypeModel, IEquatable<TextElementFamilyTypeModel>
{
    public TextElementFamilyTypeModel(string name, BuiltInCategory category, string categoryTitle) : base(name, category, categoryTitle)
    {
            
    }

    public TextElementFamilyTypeModel()
    {
            
    }

    public bool Equals(TextElementFamilyTypeModel other)
    {
        return base.Equals(other);
    }
}
public class FamilyTypeModel : IEquatable<FamilyTypeModel>
{
    public FamilyTypeModel(string name, BuiltInCategory category, string categoryTitle)
    {
        this.Name = name;
        this.Category = category;
        this.CategoryTitle = categoryTitle;
    }

    public FamilyTypeModel()
    {
    }


    public string Name { get; set; }


    /// <summary>
    /// The enum member name and the type name are joined by a colon, e.g. OST_Walls and Basic give
    /// OST_Walls:Basic.
    /// </summary>
    public string FullName => $"{Category}:{Name}";

    public BuiltInCategory Category { get; set; }

    public string CategoryTitle { get; set; }

    public bool Linked { get; set; }

    public bool Equals(FamilyTypeModel? other)
    {
        if (other == null) return false;
        if (ReferenceEquals(this, other)) return true;

        return Name == other.Name && Category == other.Category;
    }

    public override bool Equals(object? obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((FamilyTypeModel)obj);
    }

    public override int GetHashCode()
    {
        // Multiplies the name hash (zero for a null name) by 397 and XORs it with the category's
        // integer value, so the hash follows the same two fields Equals compares.
        return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ (int)Category;
    }

    /// <summary>
    /// Each access returns a new placeholder instance.
    /// </summary>
    public static FamilyTypeModel Unknown => new FamilyTypeModel("Unknown", BuiltInCategory.INVALID, "Unknown");
}

internal class ElementTypeEqualityComparer : IEqualityComparer<IElementType>
{
    public bool Equals(IElementType x, IElementType y)
    {
        if (x == null && y == null)
            return true;
        else if (x == null || y == null)
            return false;
        else
            return x.Id == y.Id;
    }

    /// <summary>
    /// A null argument throws here, because Id is read without a check.
    /// </summary>
    public int GetHashCode(IElementType obj)
    {
        return obj.Id.GetHashCode();
    }
}
