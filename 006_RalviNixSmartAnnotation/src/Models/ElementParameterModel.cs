/*
 * Describes a parameter by numeric id and display title. Equality and hashing use Id alone, so two
 * models with the same Id are equal whatever their titles or read-only flags.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

public class ElementParameterModel
{
    public ElementParameterModel()
    {
    }

    /// <summary>
    /// For a built-in parameter the id is the enum's numeric value, the title comes from
    /// LabelUtils, and the model is always marked read-only.
    /// </summary>
    public ElementParameterModel(BuiltInParameter parameter)
    {
        Parameter = parameter;
        Title = LabelUtils.GetLabelFor(parameter);
        Id = (long)parameter;
        IsReadOnly = true;
    }


    public ElementParameterModel(long id, string title, BuiltInParameter parameter, bool isReadOnly)
    {
        Parameter = parameter;
        Title = title;
        Id = id;
        IsReadOnly = isReadOnly;
    }

    public BuiltInParameter Parameter { get; set; }

    public long Id { get; set; }

    public bool IsReadOnly { get; set; }

    public string Title { get; set; }

    public override string ToString()
    {
        return Title;
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }

    public override bool Equals(object? other)
    {
        if (other == null)
        {
            return false;
        }

        // A non-null argument of another type gives null on the right, so the comparison yields
        // false.
        return Id == (other as ElementParameterModel)?.Id;
    }
}
