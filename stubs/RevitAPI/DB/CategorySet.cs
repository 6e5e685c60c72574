// Stand-in for Revit's Autodesk.Revit.DB.CategorySet: the categories selected when availability is asked.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class CategorySet : IEnumerable
    {
        private readonly List<Category> _categories = new List<Category>();

        public int Size => _categories.Count;
        public bool IsEmpty => _categories.Count == 0;

        public bool Insert(Category category)
        {
            _categories.Add(category);
            return true;
        }

        public IEnumerator GetEnumerator() => _categories.GetEnumerator();
    }
}
