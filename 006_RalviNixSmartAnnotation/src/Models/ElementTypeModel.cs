/*
 * Copies a Revit ElementType into plain values: names, numeric id, category, group name and
 * whether its document is a linked one. Equality and hashing combine Id with IsLinked, so the same
 * id from the host document and from a linked document counts as two entries. Undefined supplies a
 * placeholder that has no Revit type behind it.
 */
using RalviNix.SmartAnnotation.Extensions;
using System;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

public class ElementTypeModel : IElementType
{
    private ElementType ElementType { get; }

    public string Title => TypeName;

    /// <summary>
    /// Family Name + "-" + Type Name
    /// </summary>
    public string Name { get; private set; }

    public string TypeName { get; private set; }

    public string FamilyName { get; private set; }

    public long Id { get; private set; }

    public string CategoryName { get; private set; }

    public string GroupName { get; private set; }

    public BuiltInCategory Category { get; private set; }

    public bool IsLinked { get; private set; }

    public ElementTypeModel(FabricationPartType elementType) : this((ElementType)elementType)
    {
    }

    public ElementTypeModel(ElementType elementType)
    {
        this.ElementType = elementType;

        // Family and type names are joined by a dash, e.g. family Pipe and type Standard give
        // Pipe-Standard.
        Name = ElementType.FamilyName + "-" + ElementType.Name;
        TypeName = ElementType.Name;
        FamilyName = ElementType.FamilyName;
        Id = ElementType.Id.GetIDValue();
        IsLinked = elementType.Document.IsLinked;

        if (ElementType.Category != null)
        {
            // The category id's numeric value is cast straight to BuiltInCategory, so CategoryName
            // is the enum member's name, not the category's display name.
            Category = (BuiltInCategory)ElementType.Category.Id.GetIDValue();
            CategoryName = Category.ToString();


            // For fabrication types, every case-sensitive occurrence of Segment is removed from
            // the category's display name; other types use the display name unchanged.
            if (elementType.IsFabricationType())
            {
                GroupName = elementType.Category.Name.Replace("Segment", "");
            }
            else
            {
                GroupName = ElementType.Category.Name;
            }
        }
        else
        {
            // Without a category, Category, CategoryName and GroupName all fall back to INVALID.
            Category = BuiltInCategory.INVALID;
            CategoryName = Category.ToString();
            GroupName = BuiltInCategory.INVALID.ToString();
        }
    }

    private ElementTypeModel()
    {
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode() ^ IsLinked.GetHashCode();
    }

    public override bool Equals(object? obj)
    {
        if (obj is not ElementTypeModel other) return false;

        return Id == other.Id && IsLinked == other.IsLinked;
    }

    /// <summary>
    /// Changes this instance instead of copying it and returns it for chaining. Equals and
    /// GetHashCode ignore Category, so the change does not move the instance within a hash set.
    /// </summary>
    public ElementTypeModel WithCategory(BuiltInCategory category)
    {
        Category = category;
        return this;
    }

    /// <summary>
    /// Each access builds a new instance through the private parameterless constructor.
    /// </summary>
    public static ElementTypeModel Undefined => new ElementTypeModel
    {
        Id = 0,
        Name = "Bypass",
        Category = BuiltInCategory.INVALID,
        CategoryName = "N/A",
        FamilyName = "N/A",
        GroupName = "N/A",
        IsLinked = false,
        TypeName = "N/A"
    };
}
