/*
 * Holds user choices for spot elevation annotation: three on/off rules, a numeric value paired
 * with the distance rule, and a list of family type names, all as plain get/set properties with no
 * validation.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace RalviNix.SmartAnnotation.Controls
{
    public class SpotElevationSetting
    {
        /// <summary>
        /// Each backing field is hidden from debugger views, so only the matching property shows
        /// there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _directionRule;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _routeRule;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _distanceRule;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _distanceRuleValue;

        /// <summary>
        /// This field has no initializer, so the list is null until assigned. The setter keeps the
        /// caller's list reference rather than a copy.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> _selectedFamilyTypes;

        public bool DirectionRule
        {
            get => this._directionRule;
            set => this._directionRule = value;
        }

        public bool RouteRule
        {
            get => this._routeRule;
            set => this._routeRule = value;
        }

        public bool DistanceRule
        {
            get => this._distanceRule;
            set => this._distanceRule = value;
        }

        public double DistanceRuleValue
        {
            get => this._distanceRuleValue;
            set => this._distanceRuleValue = value;
        }

        public List<string> SelectedFamilyTypes
        {
            get => this._selectedFamilyTypes;
            set => this._selectedFamilyTypes = value;
        }
    }
}
