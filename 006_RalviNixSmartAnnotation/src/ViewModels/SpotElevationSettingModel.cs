/*
 * Holds the on/off state of three spot elevation rules, a numeric value for the distance rule and
 * a list of selected family types. Assigning any of the four scalar properties raises
 * PropertyChanged so that bound views refresh. ContainsValue reports whether any rule is on, and
 * Default builds a ready-to-use instance.
 */
using System.ComponentModel;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class SpotElevationSettingModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// All rules start off and the distance value starts at zero, so a new model has no active
        /// rule.
        /// </summary>
        private bool _directionRule = false;
        private bool _routeRule = false;
        private bool _distanceRule = false;
        private double _distanceRuleValue = 0;


        public bool DirectionRule
        {
            get { return _directionRule; }
            // Raises the notification on every assignment, even when the value is unchanged; the
            // other setters behave the same way.
            set
            {
                _directionRule = value;
                OnPropertyChanged(nameof(DirectionRule));
            }
        }
        public bool RouteRule
        {
            get { return _routeRule; }
            set
            {
                _routeRule = value;
                OnPropertyChanged(nameof(RouteRule));
            }
        }
        public bool DistanceRule
        {
            get { return _distanceRule; }
            set
            {
                _distanceRule = value;
                OnPropertyChanged(nameof(DistanceRule));
            }
        }
        public double DistanceRuleValue
        {
            get { return _distanceRuleValue; }
            set
            {
                _distanceRuleValue = value;
                OnPropertyChanged(nameof(DistanceRuleValue));
            }
        }

     
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        //Store Selected Family Types
        public BindingList<FamilyTypeSelectViewModel> SelectedFamilyTypes { get; set; }

        public bool ContainsValue
        {
            get
            {
                // ORs the three flags, so turning on only DistanceRule gives true;
                // DistanceRuleValue is not consulted.
                var keyValue = DirectionRule;
                keyValue |= DistanceRule;
                keyValue |= RouteRule;
                return keyValue;
            }
        }
        public static SpotElevationSettingModel Default
        {
            get
            {
                // Each access returns a new instance with an empty list, whereas a plain
                // constructor call leaves SelectedFamilyTypes null.
                return new SpotElevationSettingModel() { SelectedFamilyTypes = new BindingList<FamilyTypeSelectViewModel>() };
            }
        }
    }
}
