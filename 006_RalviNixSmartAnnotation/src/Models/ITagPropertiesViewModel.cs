/*
 * Declares what a tag-properties view model exposes for binding: removal and size thresholds,
 * alternation, rotation, element filter and types, with change notification from
 * INotifyPropertyChanged.
 */
using RalviNix.SmartAnnotation.Controls;
using RalviNix.SmartAnnotation.ViewModels;
using MepSystemTypeModel = RalviNix.SmartAnnotation.ViewModels.MepSystemTypeViewModel;
using System.ComponentModel;

namespace RalviNix.SmartAnnotation.Models
{
    public interface ITagPropertiesViewModel : INotifyPropertyChanged
    {
        string Title { get; }
        /// <summary>
        /// Nullable, like most settings here, so each may hold no value; IsAllowedToRotate cannot.
        /// </summary>
        bool? RemoveNullTags { get; set; }
        bool? RemoveZeroTags { get; set; }
        double? MinLengthToIgnore { get; set; }
        double? MinSizeToIgnore { get; set; }
        bool? Alternate { get; set; }
        int? Distance { get; set; }
        bool? ParameterAlternate { get; set; }
        bool IsAllowedToRotate { get; set; }
        TagRotationSetting? TagRotation { get; set; }
        ElementFilterModel ElementFilter { get; set; }
        /// <summary>
        /// Getter-only lists: callers change their contents, not the list instance.
        /// </summary>
        BindingList<ElementParameterViewModel> AlternateParameters { get; }
        BindingList<MepSystemTypeModel> SystemTypeFilter { get; }
        BindingList<ElementDirectionModel> DirectionFilter { get; }
        ElementTypeCollection ElementTypes { get; }
    }
}
