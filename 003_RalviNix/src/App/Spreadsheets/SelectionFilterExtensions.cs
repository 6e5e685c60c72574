/*
 * Builds composite Revit selection filters from two existing ones. CombineWithAnd wraps them in a
 * filter that accepts only what both accept, and CombineWithOr in one that accepts what either
 * accepts. Each wrapper stores the two filters and forwards AllowElement and AllowReference to
 * them with && or ||. The second filter is therefore not consulted when the first already decides
 * the result. Wrappers nest freely, since each is itself an ISelectionFilter.
 */
namespace App.Spreadsheets
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI.Selection;

    /// <summary>
    /// Allows what both filters allow.
    /// </summary>
    internal class AndSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// This is the left operand, evaluated first.
        /// </summary>
        private readonly ISelectionFilter filter;

        private readonly ISelectionFilter currentFilter;

        /// <param name="filter"></param>
        /// <param name="currentFilter"></param>
        public AndSelectionFilter(ISelectionFilter filter, ISelectionFilter currentFilter)
        {
            this.filter = filter;
            this.currentFilter = currentFilter;
        }

        /// <param name="elem"></param>
        /// <returns></returns>
        public bool AllowElement(Element elem)
        {
            // Short-circuits: when filter rejects, currentFilter.AllowElement is not called at
            // all.
            return this.filter.AllowElement(elem) && this.currentFilter.AllowElement(elem);
        }

        /// <param name="reference"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool AllowReference(Reference reference, XYZ position)
        {
            // References pass only if both filters allow them. Combined with a category filter
            // here that returns false for every reference, the result is false.
            return this.filter.AllowReference(reference, position) && this.currentFilter.AllowReference(reference, position);
        }
    }

    /// <summary>
    /// Combines selection filters.
    /// </summary>
    internal static class SelectionFilterExtensions
    {
        /// <param name="filter"></param>
        /// <param name="currentFilter"></param>
        /// <returns></returns>
        public static ISelectionFilter CombineWithAnd(this ISelectionFilter filter, ISelectionFilter currentFilter)
        {
            // The receiver becomes the filter checked first, so
            // a.CombineWithAnd(b).CombineWithOr(c) behaves as (a && b) || c.
            return new AndSelectionFilter(filter, currentFilter);
        }

        /// <param name="filter"></param>
        /// <param name="currentFilter"></param>
        /// <returns></returns>
        public static ISelectionFilter CombineWithOr(this ISelectionFilter filter, ISelectionFilter currentFilter)
        {
            return new OrSelectionFilter(filter, currentFilter);
        }
    }

    /// <summary>
    /// Allows what either filter allows.
    /// </summary>
    internal class OrSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter filter;

        private readonly ISelectionFilter currentFilter;

        /// <param name="filter"></param>
        /// <param name="currentFilter"></param>
        public OrSelectionFilter(ISelectionFilter filter, ISelectionFilter currentFilter)
        {
            this.filter = filter;
            this.currentFilter = currentFilter;
        }

        /// <param name="elem"></param>
        /// <returns></returns>
        public bool AllowElement(Element elem)
        {
            // Short-circuits the other way: once filter accepts, currentFilter is not asked.
            return this.filter.AllowElement(elem) || this.currentFilter.AllowElement(elem);
        }

        /// <param name="reference"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public bool AllowReference(Reference reference, XYZ position)
        {
            // Here one filter allowing the reference is enough, unlike in the And case.
            return this.filter.AllowReference(reference, position) || this.currentFilter.AllowReference(reference, position);
        }
    }
}
