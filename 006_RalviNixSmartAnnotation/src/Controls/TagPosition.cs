/*
 * Carries one tag's placement and settings: an id and title, an absolute and a relative WPF point,
 * a helper point id, and values named for element type, family type, mask family type, category,
 * direction, system type, size and length filters, plus rotation and null-tag removal options.
 * Every member is a field-backed property with no validation, so values stay exactly as assigned
 * and unset ones keep their defaults.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Controls
{
    public class TagPosition
    {

        /// <summary>
        /// As in SpotElevationSetting, the backing fields are hidden from debugger views so only
        /// the properties appear.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tagId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tagTitle;

        /// <summary>
        /// System.Windows.Point is a struct of two doubles, so both positions start at (0,0) and
        /// the getters hand out copies. Changing a copy leaves the stored point as it was.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Point _absolutePosition;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Point _relativePosition;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _helperPointId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RemoveNullTagOption _removeTagOptions;

        /// <summary>
        /// The list fields start null, and the setters store the caller's reference, so later
        /// changes to that list are seen through the property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int> _elementTypes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> _elementFamilyTypes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> _maskFamilyTypes;

        /// <summary>
        /// This is a whole number, unlike the double-valued length and size thresholds.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _alternateDistance;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int> _alternateParameters;

        /// <summary>
        /// Both ignore thresholds default to 0.0 when never set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _minLengthToIgnore;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TagRotationSetting _tagRotation;

        /// <summary>
        /// Identifier fields are plain ints and default to 0 when never set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _elementCategoryId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ElementDirection _directionFilter;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _minSizeToIgnore;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int> _systemTypeFilter;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _elementFilterId;

        public int TagId
        {
            get => this._tagId;
            set => this._tagId = value;
        }

        public string TagTitle
        {
            get => this._tagTitle;
            set => this._tagTitle = value;
        }

        public Point AbsolutePosition
        {
            get => this._absolutePosition;
            set => this._absolutePosition = value;
        }

        public Point RelativePosition
        {
            get => this._relativePosition;
            set => this._relativePosition = value;
        }

        public string HelperPointId
        {
            get => this._helperPointId;
            set => this._helperPointId = value;
        }

        /// <summary>
        /// Holds whichever RemoveNullTagOption value is assigned. When never set, it is that type's
        /// default.
        /// </summary>
        public RemoveNullTagOption RemoveTagOptions
        {
            get => this._removeTagOptions;
            set => this._removeTagOptions = value;
        }

        public List<int> ElementTypes
        {
            get => this._elementTypes;
            set => this._elementTypes = value;
        }

        public List<string> ElementFamilyTypes
        {
            get => this._elementFamilyTypes;
            set => this._elementFamilyTypes = value;
        }

        public List<string> MaskFamilyTypes
        {
            get => this._maskFamilyTypes;
            set => this._maskFamilyTypes = value;
        }

        public int AlternateDistance
        {
            get => this._alternateDistance;
            set => this._alternateDistance = value;
        }

        public List<int> AlternateParameters
        {
            get => this._alternateParameters;
            set => this._alternateParameters = value;
        }

        public double MinLengthToIgnore
        {
            get => this._minLengthToIgnore;
            set => this._minLengthToIgnore = value;
        }

        public TagRotationSetting TagRotation
        {
            get => this._tagRotation;
            set => this._tagRotation = value;
        }

        public int ElementCategoryId
        {
            get => this._elementCategoryId;
            set => this._elementCategoryId = value;
        }

        public ElementDirection DirectionFilter
        {
            get => this._directionFilter;
            set => this._directionFilter = value;
        }

        public double MinSizeToIgnore
        {
            get => this._minSizeToIgnore;
            set => this._minSizeToIgnore = value;
        }
        /// <summary>
        /// Like the other list properties, this returns null until a list is assigned.
        /// </summary>
        public List<int> SystemTypeFilter
        {
            get => this._systemTypeFilter;
            set => this._systemTypeFilter = value;
        }

        /// <summary>
        /// The value is stored as given, and nothing here checks it against the other id values.
        /// </summary>
        public int ElementFilterId
        {
            get => this._elementFilterId;
            set => this._elementFilterId = value;
        }
    }
}
