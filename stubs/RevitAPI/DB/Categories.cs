// Stand-in for Revit's Autodesk.Revit.DB.Categories: the categories of a document, by built-in category.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class Categories : IEnumerable<Category>
    {
        private readonly Dictionary<BuiltInCategory, Category> _categories = new Dictionary<BuiltInCategory, Category>();
        public Category this[BuiltInCategory category]
        {
            get
            {
                if (!_categories.TryGetValue(category, out var result))
                    _categories[category] = result = new Category(category);
                return result;
            }
        }

        /// <summary>
        /// Every BuiltInCategory member but INVALID is listed, each made on first use; Revit lists
        /// only the document's categories.
        /// </summary>
        public IEnumerator<Category> GetEnumerator() =>
            Enum.GetValues(typeof(BuiltInCategory)).Cast<BuiltInCategory>().Where(c => c != BuiltInCategory.INVALID).Select(c => this[c]).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
