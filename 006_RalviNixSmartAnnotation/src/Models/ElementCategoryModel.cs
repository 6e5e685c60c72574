using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models;

/// <summary>
/// One category entry with its types, parameters and family types, as listed in the settings.
/// </summary>
public class ElementCategoryModel
{
    public ElementCategoryModel(BuiltInCategory category, string categoryName, string groupName, bool link)
    {
        Category = category;
        CategoryName = categoryName;
        GroupName = groupName;
        // ElementTypes is not initialised here and stays null until a caller assigns it.
        FamilyTypes = new List<FamilyTypeModel>();
        Parameters = new List<ElementParameterModel>();
        Link = link;
    }

    /// <summary>
    /// Category enum
    /// </summary>
    public BuiltInCategory Category { get; }

    /// <summary>
    /// List of Element's type
    /// </summary>
    public IList<IElementType> ElementTypes { get; set; }

    /// <summary>
    /// List of element's parameters
    /// </summary>
    public IList<ElementParameterModel> Parameters { get; set; }

    /// <summary>
    /// List of family types
    /// </summary>
    public IList<FamilyTypeModel> FamilyTypes { get; set; }

    public string GroupName { get; }

    public string CategoryName { get; }

    /// <summary>
    /// Marks whether this entry stands for elements from linked documents.
    /// </summary>
    public bool Link { get; }

    /// <summary>
    /// The stored form of the categories: each category id with the ids of its selected types.
    /// </summary>
    public static List<RevitJsonModels.ElementCategoryModel> GetJsonModel(IEnumerable<ElementCategoryModel> categories) =>
        categories.Select(c => new RevitJsonModels.ElementCategoryModel
        {
            BuiltInCategoryId = (int)c.Category,
            ElementTypesId = c.ElementTypes.OfType<ViewModels.ElementTypeSelect>().Where(t => t.Selected == true).Select(t => (int)t.Id).ToList()
        }).ToList();
}
