/*
 * Holds one settings template for a binding UI: tag alignment, grouping and leader options,
 * minimum leader lengths, the template's name and type, and collections of category, tag,
 * dimension, mask-family and spot-elevation settings. The scalar setters raise PropertyChanged on
 * every assignment, because none of them compares the new value with the old. IsDefault and the
 * collection properties raise no notification. IsNewFamilyTypeLoaded reads the mask-family, tag
 * and dimension collections together, so all three must be assigned before it is called.
 */
using System.Collections.Generic;
using RalviNix.SmartAnnotation.Models;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class SettingTemplateViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private TagAlignmentMode _tagAlignmentMode;
        public TagAlignmentMode TagAlignmentMode
        {
            get => _tagAlignmentMode;
            set
            {
                // Assigning the same value still raises PropertyChanged, because the setter has no
                // equality check.
                _tagAlignmentMode = value;

                OnPropertyChanged(nameof(TagAlignmentMode));
            }
        }

        private TagGroupingMode _tagGroupingMode;
        public TagGroupingMode TagGroupingMode
        {
            get => _tagGroupingMode;
            set
            {
                _tagGroupingMode = value;

                OnPropertyChanged(nameof(TagGroupingMode));
            }
        }

        private TagLeaderTypeMode _tagLeaderTypeMode;
        public TagLeaderTypeMode TagLeaderTypeMode
        {
            get => _tagLeaderTypeMode;
            set
            {
                _tagLeaderTypeMode = value;

                OnPropertyChanged(nameof(TagLeaderTypeMode));
            }
        }

        private bool _skipOccludedElements;
        /// <summary>
        /// The event names the property, not the differently named backing field, so bindings to
        /// SkipElementsUnderneath refresh.
        /// </summary>
        public bool SkipElementsUnderneath
        {
            get => _skipOccludedElements;
            set
            {
                _skipOccludedElements = value;

                OnPropertyChanged(nameof(SkipElementsUnderneath));
            }
        }

        private double _minLeaderElbowLength;
        public double MinLeaderElbowLength
        {
            get => _minLeaderElbowLength;
            set
            {
                _minLeaderElbowLength = value;
                OnPropertyChanged(nameof(MinLeaderElbowLength));
            }
        }

        private double _minLeaderShoulderLength;
        public double MinLeaderShoulderLength
        {
            get => _minLeaderShoulderLength;
            set
            {
                _minLeaderShoulderLength = value;
                OnPropertyChanged(nameof(MinLeaderShoulderLength));
            }
        }

        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
                // DisplayName is derived from Name and Type, so both setters raise it; otherwise a
                // bound label would keep showing the old text.
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        private SettingTemplateType _type;
        public SettingTemplateType Type
        {
            get => _type;
            set
            {
                _type = value;
                OnPropertyChanged(nameof(Type));
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        /// <summary>
        /// Name "Level 1" with Type Link gives "Level 1 (Linked)"; any other type gives the name
        /// alone. A null Name with Link gives " (Linked)".
        /// </summary>
        public string DisplayName => Name + (Type == SettingTemplateType.Link ? " (Linked)" : string.Empty);

        /// <summary>
        /// This auto-property raises no notification, so a view bound to it does not refresh when
        /// the value changes.
        /// </summary>
        public bool IsDefault { get; set; }

        private bool _isChainDimension;
        public bool IsChainDimension
        {
            get => _isChainDimension;
            set
            {
                _isChainDimension = value;
                OnPropertyChanged(nameof(IsChainDimension));
            }
        }

        /// <summary>
        /// Like the other collection properties, this stays null until assigned and is replaced by
        /// assignment without notification.
        /// </summary>
        public List<string> InfeasibleLeaderTypes { get; set; }

        public Dictionary<string, CategorySettingModel> ElementCategorySettings { get; set; }

        internal List<TagPropertiesViewModel> TagSettings { get; set; }

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no argument is given; the
        /// setters here pass nameof explicitly instead.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public IList<DimensionSettingViewModel> DimensionSettings { get; set; }

        /// <summary>
        /// The method returns true at the first missing flag, checking masks, then tags, then
        /// dimensions. It dereferences MaskFamilies, TagSettings and DimensionSettings without null
        /// checks, so a null collection makes it throw.
        /// </summary>
        public bool IsNewFamilyTypeLoaded()
        {
            if (MaskFamilies.Families.Any(t => t.Missing))
                return true;

            if (TagSettings.Any(t => t.ElementTypesMissing))
                return true;

            // A dimension setting counts when any one of its Dimensions reports element types
            // missing.
            if (DimensionSettings.Any(t => t.Dimensions.Any(x => x.ElementTypesMissing)))
                return true;

            return false;
        }

        public MaskFamiliesViewModel MaskFamilies { get; set; }

        public SpotElevationSettingModel SpotElevationSettingModel { get; set; }
    }
}
