// Stand-in for Revit's Autodesk.Revit.DB.Category.
namespace Autodesk.Revit.DB
{
    public class Category
    {
        public Category(BuiltInCategory builtInCategory, string name = null)
        {
            BuiltInCategory = builtInCategory;
            Id = new ElementId(builtInCategory);
            // The name defaults to the enum member's name, such as OST_Walls, where Revit gives
            // the display name.
            Name = name ?? builtInCategory.ToString();
        }

        public ElementId Id { get; }
        public string Name { get; }
        public BuiltInCategory BuiltInCategory { get; }

        public CategoryType CategoryType { get; set; } = CategoryType.Model;
        public bool IsTagCategory { get; set; }
        public bool HasMaterialQuantities { get; set; }

        public static Category GetCategory(Document document, BuiltInCategory categoryId) => document.Settings.Categories[categoryId];

        public static Category GetCategory(Document document, ElementId categoryId) => document.Settings.Categories[(BuiltInCategory)categoryId.Value];
    }
}
