/*
 * Holds one saved dimension rule that links a source element category and placement to a target
 * category and placement. It also carries direction, distance and run-length filters, a dimension
 * style and a list of element types. MapFromViewModel expands a view model into one rule per
 * dimension entry. Identity rests on the Guid Id alone, so Equals and GetHashCode make sets and
 * lookups treat rebuilt rules with the same Id as one rule.
 */
using RalviNix.SmartAnnotation.Models.SettingTemplate;
using RalviNix.SmartAnnotation.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models
{
    public class DimensionSettingModel
    {
        public Guid Id { get; set; }
        public DimensionStyleModel DimensionStyle { get; set; }
        public Autodesk.Revit.DB.BuiltInCategory SourceElementCategory { get; set; }
        public DimensionPlacement SourceReference { get; set; }
        public Autodesk.Revit.DB.BuiltInCategory TargetElementCategory { get; set; }
        public DimensionPlacement TargetReference { get; set; }
        public ElementDirection DirectionFilter { get; set; }
        public double MinDistanceFilter { get; set; }
        public double MaxDistanceFilter { get; set; }
        public double MinRunLengthFilter { get; set; }
        public AnnotationHostType TargetReferenceHostType { get; set; }

        public List<ElementTypeSelectModel> ElementTypes { get; set; }

        /// <summary>
        /// Has no setter and builds a new set from the ids of the selected ElementTypes on every
        /// read; a null list gives an empty set, and repeated ids collapse into one entry.
        /// </summary>
        public HashSet<long> SelectedElementTypes
        {
            get
            {
                return new HashSet<long>(ElementTypes?.Where(t => t.Selected).Select(t => t.Id) ?? new List<long>());
            }
        }



        /// <summary>
        /// Kept out of saved JSON and out of template comparison, and can be set only from inside
        /// the assembly.
        /// </summary>
        [JsonIgnore]
        [CompareIgnore]
        public bool MissingElmentType { get; internal set; }

        public DimensionSettingModel()
        {
            ElementTypes = new List<ElementTypeSelectModel>();
            DimensionStyle = DimensionStyleModel.Default;
            // Each new rule gets a fresh Id; an object initializer, as in MapFromViewModel, runs
            // after this constructor and can replace it.
            Id = Guid.NewGuid();
        }

        public static List<DimensionSettingModel> MapFromViewModel(DimensionSettingViewModel viewModel)
        {
            var dimensionSettings = new List<DimensionSettingModel>();
            foreach (var d in viewModel.Dimensions)
            {
                // Copying d.Id instead of keeping the constructor's Guid keeps a rule's identity
                // stable when the same entry is mapped again. The source category comes from the
                // view model and is shared by every rule it yields, and the style falls back to
                // DimensionStyleModel.Default when no style is selected.
                var model = new DimensionSettingModel
                {
                    SourceElementCategory = viewModel.Category,
                    SourceReference = d.FirstPlacement,
                    TargetElementCategory = d.SecondReference.Category,
                    TargetReference = d.SecondPlacement,
                    DirectionFilter = d.GetDirectionFilterOption(),
                    DimensionStyle = d.SelectedDimensionStyle != null ? new DimensionStyleModel(d.SelectedDimensionStyle.Id, d.SelectedDimensionStyle.Title) : DimensionStyleModel.Default,
                    ElementTypes = d.ElementTypes.Select(t => new ElementTypeSelectModel(t)).ToList(),
                    MaxDistanceFilter = d.MaxDistance,
                    MinDistanceFilter = d.MinDistance,
                    MinRunLengthFilter = d.MinRunLength,
                    Id = d.Id,
                    TargetReferenceHostType = d.SelectedTargetReferenceHostType,
                };

                dimensionSettings.Add(model);
            }

            return dimensionSettings;
        }

        public override bool Equals(object obj)
        {
            if (obj is not DimensionSettingModel that) return false;
            if (ReferenceEquals(this, that)) return true;
            return Id == that.Id;
        }


        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }

    public class DimensionStyleModelViewModel
    {
        public DimensionStyleModelViewModel(string title, long id)
        {
            Title = title;
            Id = id;
        }

        public string Title { get; }
        public long Id { get; }
    }
}
