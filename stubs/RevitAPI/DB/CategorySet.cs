// Stand-in for Revit's Autodesk.Revit.DB.CategorySet: a set of categories.
namespace Autodesk.Revit.DB
{
    public class CategorySet : HashSet<Category>
    {
        public int Size => Count;
        public bool IsEmpty => Count == 0;
        public bool Insert(Category category) => Add(category);
        public bool Contains(Category category) => this.Any(c => c.Id == category.Id);
    }
}
