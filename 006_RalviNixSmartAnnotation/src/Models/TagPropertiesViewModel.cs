using RalviNix.SmartAnnotation.Controls;
using RalviNix.SmartAnnotation.ViewModels;
using MepSystemTypeModel = RalviNix.SmartAnnotation.ViewModels.MepSystemTypeViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// Binding Model for Tag Page (contains behaviors for Property changes and Status of controls).
    /// </summary>
    public class TagPropertiesViewModel : ITagPropertiesViewModel, INotifyPropertyChanged
    {
        private string title;
        private ElementFilterModel elementFilter;
        private TagRotationSetting tagRotation;
        private bool? parameterAlternate;
        private bool isAllowedToRotate;
        private bool? alternate;
        private int distance;
        private double minLengthToIgnore;
        private double minSizeToIgnore;
        private bool removeNullTags;
        private bool removeZeroTags;
        private string helperPointId;
        private BindingList<ElementDirectionModel> directionFilter;
        private ElementTypeCollection elementTypes;
        private BindingList<FamilyTypeSelect> maskTypes;
        private BindingList<MepSystemTypeModel> systemTypeFilter;
        private BindingList<ElementParameterViewModel> alternateParameters;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                this.OnPropertyChanged(nameof(Title));
            }
        }

        public ElementFilterModel ElementFilter
        {
            get { return elementFilter; }
            set
            {
                // Null is ignored, and a filter with the same Id as the current one is not stored
                // and raises no notification, even if its other members differ.
                if (value == null || elementFilter?.Id == value.Id) return;
                elementFilter = value;
                this.OnPropertyChanged(nameof(ElementFilter));
            }
        }

        public TagRotationSetting? TagRotation
        {
            get { return tagRotation; }
            set
            {
                // A null value never equals the stored setting, so it stores the type's default
                // and still notifies.
                if (tagRotation == value) return;
                tagRotation = value.GetValueOrDefault();
                this.OnPropertyChanged(nameof(TagRotation));
            }
        }

        public bool? ParameterAlternate
        {
            get { return parameterAlternate; }
            set { parameterAlternate = value; }
        }

        public bool IsAllowedToRotate
        {
            get { return isAllowedToRotate; }
            set { isAllowedToRotate = value ; }
        }

        public bool? Alternate
        {
            get { return alternate; }
            set { alternate = value; }
        }

        public int? Distance
        {
            get { return distance; }
            set
            {
                // Null is stored as 0, so the getter never returns null. It notifies even when the
                // value is unchanged.
                distance = value.GetValueOrDefault();
                this.OnPropertyChanged(nameof(Distance));
            }
        }

        public double? MinLengthToIgnore
        {
            get { return minLengthToIgnore; }
            set
            {
                minLengthToIgnore = value.GetValueOrDefault();
                this.OnPropertyChanged(nameof(MinLengthToIgnore));
            }
        }

        public double? MinSizeToIgnore
        {
            get { return minSizeToIgnore; }
            set
            {
                minSizeToIgnore = value.GetValueOrDefault();
                this.OnPropertyChanged(nameof(MinSizeToIgnore));
            }
        }

        public bool? RemoveNullTags
        {
            get { return removeNullTags; }
            set
            {
                // Null is stored as false. It notifies on every assignment.
                removeNullTags = value.GetValueOrDefault();
                this.OnPropertyChanged(nameof(RemoveNullTags));
            }
        }

        public bool? RemoveZeroTags
        {
            get { return removeZeroTags; }
            set
            {
                removeZeroTags = value.GetValueOrDefault();
                this.OnPropertyChanged(nameof(RemoveZeroTags));
            }
        }

        public string HelperPointId
        {
            get { return helperPointId; }
            set
            {
                // Notifies only when the string actually changes.
                if (helperPointId == value) return;
                helperPointId = value;
                this.OnPropertyChanged(nameof(HelperPointId));
            }
        }

        public BindingList<ElementDirectionModel> DirectionFilter
        {
            get { return directionFilter; }
            set
            {
                // The value must not be null, because the ListChanged handler is attached to it
                // straight away.
                directionFilter = value;
                directionFilter.ListChanged += DirectionFilterListChanged;
            }
        }

        public ElementTypeCollection ElementTypes
        {
            get { return elementTypes; }
            set
            {
                elementTypes = value;
                elementTypes.ListChanged += ElementTypeListChanged;
            }
        }

        private void ElementTypeListChanged(object sender, ListChangedEventArgs e)
        {
            // Every ListChanged on the collection raises a notification under the name
            // GetSelectedElementTypes, so anything keyed to that name re-reads the selection.
            this.OnPropertyChanged(nameof(GetSelectedElementTypes));
        }

        public BindingList<FamilyTypeSelect> MaskTypes
        {
            get { return maskTypes; }
            set
            {
                maskTypes = value;
                maskTypes.ListChanged += MaskTypesListChanged;
            }
        }

        public BindingList<MepSystemTypeModel> SystemTypeFilter
        {
            get { return systemTypeFilter; }
            set
            {
                systemTypeFilter = value;
                systemTypeFilter.ListChanged += SystemTypeFilterListChanged;
            }
        }

        public BindingList<ElementParameterViewModel> AlternateParameters
        {
            get { return alternateParameters; }
            set
            {
                alternateParameters = value;
                alternateParameters.ListChanged += AlternateParameters_ListChanged;
            }
        }

        private void AlternateParameters_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Raised under the name GetAlternateParameterValue for any change in the parameter
            // list.
            this.OnPropertyChanged(nameof(GetAlternateParameterValue));
        }

        /// <summary>
        /// Call thie function when Direction Selection Changed.
        /// </summary>
        private void DirectionFilterListChanged(object sender, ListChangedEventArgs e)
        {
            // Direction changes are reported under the name IsTagRiser, because the riser flag
            // depends on which directions are selected.
            this.OnPropertyChanged(nameof(IsTagRiser));
        }

        /// <summary>
        /// Call thie function when Systems Selection Changed.
        /// </summary>
        private void SystemTypeFilterListChanged(object sender, ListChangedEventArgs e)
        {
            this.OnPropertyChanged(nameof(GetSelectedSystemTypes));
        }

        /// <summary>
        /// Call the function when Mask Selection Changed.
        /// </summary>
        private void MaskTypesListChanged(object sender, ListChangedEventArgs e)
        {
            this.OnPropertyChanged(nameof(GetMaskFamilyTypes));
        }

        /// <summary>
        /// If property changed, call this function.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Get Null Tag Enum the type of tag that is not desired based on Show option.
        /// </summary>
        internal RemoveNullTagOption GetNullTagOption()
        {
            // Flags are combined. With both options true the result is RemoveZeroTags |
            // RemoveNullTags, and with both false or null it is 0.
            RemoveNullTagOption remove = 0;
            if (RemoveZeroTags.GetValueOrDefault()) remove |= RemoveNullTagOption.RemoveZeroTags;
            if (RemoveNullTags.GetValueOrDefault()) remove |= RemoveNullTagOption.RemoveNullTags;
            return remove;
        }

        /// <summary>
        /// Get <see cref="ElementDirection"/> Enum the element direction supported by the tool on DirectionType filter.
        /// </summary>
        internal ElementDirection GetSupportedDirection()
        {
            var direction = this.DirectionFilter
                .Where(p => p.Selected == true)
                .Select(p => p.Direction).ToList();
            // Aggregate throws on an empty sequence, so an empty selection must return 0 first.
            // Two selected directions A and B yield A | B.
            if (!direction.Any()) return 0;
            return direction.Aggregate((p1, p2) => p1 | p2);
        }

        /// <summary>
        /// Get List of element types supported by the tool on ElementFilter Page.
        /// </summary>
        public List<int> GetSelectedElementTypes()
        {
            // ElementTypes must be set before this is called. Unlike GetMaskFamilyTypes, there is
            // no null fallback here.
            return ElementTypes.Where(p => p.Selected == true).Select(p => (int)p.Id).ToList();
        }

        /// <summary>
        /// Get the family name that is selected on MaskTypes.
        /// </summary>
        public List<string> GetMaskFamilyTypes()
        {
            // A null MaskTypes yields an empty list instead of throwing.
            return MaskTypes?.Where(p => p.Selected).Select(p => p.Name).ToList() ?? new List<string>();
        }

        /// <summary>
        /// Check if the direction filter for riser tag is selected.
        /// </summary>
        public bool IsTagRiser()
        {
            // Items whose Selected is false or null never count as selected.
            return DirectionFilter.Where(p => p.Selected == true)
                .Any(p => p.Direction == ElementDirection.RiserDropper);
        }

        /// <summary>
        /// Get list of mep system types supported by the tool on system type filter.
        /// </summary>
        public List<int> GetSelectedSystemTypes()
        {
            return SystemTypeFilter.Where(p => p.Selected == true).Select(p => (int)p.Id).ToList();
        }

        /// <summary>
        /// Get the distance supported by the tool for finding alternate parameter values.
        /// </summary>
        public int GetAlternateDistance()
        {
            // Distance applies only when Alternate is exactly true. False or null gives 0, and a
            // null Distance also gives 0.
            return Alternate == true ? Distance.GetValueOrDefault() : 0;
        }

        /// <summary>
        /// Get the parameters that is selected on Alternate Parameter Dropdown. 
        /// </summary>
        public List<int> GetAlternateParameterValue()
        {
            // Only an explicit false short-circuits. A null ParameterAlternate still reads the
            // selected parameters.
            if (ParameterAlternate == false) return new List<int>();
            return AlternateParameters.Where(p => p.Selected == true).Select(p => (int)p.Parameter).ToList();
        }

        /// <summary>
        /// Get the rotation setting supported by the tool.
        /// </summary>
        public TagRotationSetting GetRotationSetting()
        {
            // This reads the backing field, so after a null assignment it returns the default
            // setting.
            return tagRotation;
        }
    }
}
