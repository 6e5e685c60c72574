/*
 * Adapts one family of a category to a grid row: Title joins the two titles, and Parameter2 reads
 * and writes the family's K value directly, so edits land on the FamilyItem itself.
 */
using RalviNix.SchematicTools.Models;

namespace RalviNix.SchematicTools.Views.ViewModels
{
    /// <summary>
    /// A settings row: a family of the model and its K value.
    /// </summary>
    internal class SchematicParameterViewModel : ExportSettingViewModel
    {
        public SchematicParameterViewModel(CategoryItem category, FamilyItem family)
        {
            Category = category;
            Family = family;
        }

        public CategoryItem Category { get; }
        public FamilyItem Family { get; }
        public string Title => Category.Title + ": " + Family.Title;

        public override double Parameter2
        {
            // A family with no K value shows 0.0; writing it then stores an actual 0.0 in place of
            // null.
            get => Family.KValue ?? 0.0;
            set
            {
                Family.KValue = value;
                OnPropertyChanged(nameof(Parameter2));
            }
        }
    }
}
