/*
 * Models one dimension reference setting row and checks that no other row in the shared collection
 * carries the same values. Setting any IncludeInCompare property re-runs ValidateProperties, which
 * compares this row with each other row using a property-based comparer. It then adds or clears
 * the same error on every marked property, and INotifyDataErrorInfo reports it. Choosing a second
 * reference also adjusts the second placement and target host type. Helper methods turn the state
 * into one direction flag value and a single setting error, and fill defaults for element types
 * whose selection is unset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using RalviNix.SmartAnnotation.Comparers;
using RalviNix.SmartAnnotation.Exceptions.SettingErrors;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Views.Collections;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.ViewModels;

public class DimensionReferenceSettingViewModel : BaseViewModel, INotifyDataErrorInfo
{
    /// <summary>
    /// True while any property holds an error. ClearErrors removes the key entirely and AddError
    /// always adds to a new list, so no empty list ever remains.
    /// </summary>
    public bool HasErrors => _errorsByPropertyName.Any();
    /// <summary>
    /// The full set of rows this row is compared against; it may include this instance, which the
    /// duplicate check skips by reference.
    /// </summary>
    public IEnumerable<DimensionReferenceSettingViewModel> DimensionsCollection { get; }

    private readonly Dictionary<string, List<string>> _errorsByPropertyName = new Dictionary<string, List<string>>();
    private readonly PropertyBasedEqualityComparer _comparer = new PropertyBasedEqualityComparer();

    public DimensionReferenceSettingViewModel( IEnumerable<DimensionReferenceSettingViewModel> dimensionsCollection )
    {
        DimensionsCollection = dimensionsCollection;
        Id = Guid.NewGuid();
    }

    public Guid Id { get; set; }
    public IEnumerable<DimensionStyleModelViewModel> DimensionStyles { get; set; }
    public IEnumerable<DimensionReferenceViewModel> SecondReferences { get; set; }
    public bool ElementTypesMissing => ElementTypes?.Any( t => t.Missing ) == true;
    public BindingList<ElementTypeSelect> ElementTypes { get; set; }

    private ObservableCollectionWithItemPropertyChanged<ElementDirectionModel> _directionFilter;
    [ IncludeInCompare] public ObservableCollectionWithItemPropertyChanged<ElementDirectionModel> DirectionFilter
    {
        get => _directionFilter;
        set
        {
            _directionFilter = value;
            // Subscribes to the new collection, so toggling a direction's Selected flag
            // re-validates the row.
            _directionFilter.ItemPropertyChanged += OnItemPropertyChanged;
            OnPropertyChanged( nameof( DirectionFilter ) );
        }
    }
    private AnnotationHostType _selectedTargetReferenceHostType;
    [ IncludeInCompare] public AnnotationHostType SelectedTargetReferenceHostType
    {
        get => _selectedTargetReferenceHostType;
        set
        {
            _selectedTargetReferenceHostType = value;
            OnPropertyChanged( nameof( SelectedTargetReferenceHostType ) );
            ValidateProperties();
        }
    }

    private void OnItemPropertyChanged( object? sender, PropertyChangedEventArgs e )
    {
        // Only Selected changes matter; they re-notify DirectionFilter so bindings refresh, then
        // re-run the duplicate check.
        if ( e.PropertyName == nameof( ElementDirectionModel.Selected ) )
        {
            OnPropertyChanged( nameof( DirectionFilter ) );
            ValidateProperties();
        }
    }

    private double _minDistance;
    [ IncludeInCompare] public double MinDistance
    {
        get => _minDistance;
        set
        {
            _minDistance = value;
            OnPropertyChanged( nameof( MinDistance ) );
            ValidateProperties();
        }
    }

    private double _maxDistance;
    [ IncludeInCompare] public double MaxDistance
    {
        get => _maxDistance;
        set
        {
            _maxDistance = value;
            OnPropertyChanged( nameof( MaxDistance ) );
            ValidateProperties();
        }
    }

    private double _minRunLength;
    [ IncludeInCompare] public double MinRunLength
    {
        get => _minRunLength;
        set
        {
            _minRunLength = value;
            OnPropertyChanged( nameof( MinRunLength ) );
            ValidateProperties();
        } 
    }

    private string _message;
    public string Message
    {
        get => _message;
        set
        {
            _message = value;
            OnPropertyChanged( nameof( Message ) );
        } 
    }

    public DimensionReferenceViewModel FirstReference { get; set; }

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
    private DimensionStyleModelViewModel _selectedDimensionStyle;
    public DimensionStyleModelViewModel SelectedDimensionStyle
    {
        get => _selectedDimensionStyle;
        set
        {
            _selectedDimensionStyle = value;
            OnPropertyChanged( nameof( SelectedDimensionStyle ) );
        }
    }
    private DimensionPlacement _firstPlacement;
    [IncludeInCompare]
    public DimensionPlacement FirstPlacement
    {
        get => _firstPlacement;
        set
        {
            _firstPlacement = value;
            OnPropertyChanged( nameof( FirstPlacement ) );
            ValidateProperties();
        }
    }

    private DimensionReferenceViewModel _secondReference;
    [ IncludeInCompare] public DimensionReferenceViewModel SecondReference
    {
        get => _secondReference;
        set
        {
            _secondReference = value;
            // If the new reference does not offer the current second placement, the first
            // placement that would not make this row a duplicate is picked. If every placement
            // would, FirstOrDefault yields the enum's default value.
            if ( !value.Placements.Contains( SecondPlacement ) )
            {
                SecondPlacement = value.Placements.FirstOrDefault( x => !IsSecondPlacementDuplicated( x ) );
            }

            // Any reference other than the one titled "Rooms" forces the target host to Element;
            // for "Rooms" the previous host type is kept.
            if ( !string.Equals( value.Title, "Rooms" ) )
            {
                SelectedTargetReferenceHostType = AnnotationHostType.Element;
            }

            OnPropertyChanged( nameof( SecondReference ) );
            ValidateProperties();
        }
    }

    private DimensionPlacement _secondPlacement;
    [ IncludeInCompare] public DimensionPlacement SecondPlacement
    {
        get => _secondPlacement;
        set
        {
            _secondPlacement = value;
            OnPropertyChanged( nameof( SecondPlacement ) );
            ValidateProperties();
        }
    }

    
    /// <summary>
    /// Returns null for a null name or a property without errors; otherwise it returns the live
    /// list of messages for that property.
    /// </summary>
    public IEnumerable GetErrors( string propertyName )
    {
        if( propertyName == null ) return null;

        return _errorsByPropertyName.ContainsKey( propertyName ) ? _errorsByPropertyName[ propertyName ] : null;
    }
    
    internal void ValidateProperties()
    {
        // The duplicate check runs once and its result is applied to every marked property. A
        // duplicate therefore shows on all of them together, and clearing it clears them all.
        var isDimensionReferenceSettingDuplicated = IsDimensionReferenceSettingDuplicated();

        //Include [ IncludeInCompareAttribute ] in properties that must be validate
        foreach ( var information in GetType().GetProperties() )
        {
            if ( information.GetCustomAttribute<IncludeInCompareAttribute>() == null )
            {
                continue;
            }

            // AddError skips an error that is already listed, so repeated validation raises
            // ErrorsChanged only on the first add.
            if ( isDimensionReferenceSettingDuplicated ) AddError( information.Name, "ValidationError_DimensionReferenceSettingAlreadyExists" );
            else ClearErrors( information.Name );
        }
    }

    private bool IsDimensionReferenceSettingDuplicated( DimensionReferenceSettingViewModel targetReferenceSetting = null )
    {
        var item = targetReferenceSetting ?? this;
        foreach ( var drs in DimensionsCollection )
        {
            // This skips only the checked instance itself. When a clone is checked, the original
            // row is not skipped and is compared like any other row.
            if (ReferenceEquals( item, drs ) ) continue;

            if( _comparer.Equals( item, drs ) ) return true;
        }

        return false;
    }

    private bool IsSecondPlacementDuplicated( DimensionPlacement dimensionPlacement )
    {
        //Get object using MemberwiseClone - Only for validation
        var clone = (DimensionReferenceSettingViewModel)MemberwiseClone();
        clone.SecondPlacement = dimensionPlacement;

        return IsDimensionReferenceSettingDuplicated( clone );
    }

    private void ClearErrors(string propertyName )
    {
        if ( _errorsByPropertyName.ContainsKey( propertyName ) )
        {
            _errorsByPropertyName.Remove( propertyName );
            OnErrorsChanged( propertyName );
        }
    }

    private void AddError( string propertyName, string error)
    {
        if( !_errorsByPropertyName.ContainsKey( propertyName ) ) _errorsByPropertyName[ propertyName ] = new List<string>();

        if( !_errorsByPropertyName[ propertyName ].Contains( error ) )
        {
            _errorsByPropertyName[ propertyName ].Add( error );
            OnErrorsChanged( propertyName );
        }
    }

    private void OnErrorsChanged( string propertyName )
    {
        ErrorsChanged?.Invoke( this, new DataErrorsChangedEventArgs( propertyName ) );
    }

    internal ISettingError GetError( )
    {
        if ( !HasErrors ) return null;

        // Any error, whichever property holds it, is reported as one direction-filter validation
        // warning.
        return new DirectionFilterValidationWarning();
    }

    internal ElementDirection GetDirectionFilterOption()
    {
        var options = DirectionFilter.Where( t => t.Selected == true ).Select( t => t.Direction ).ToList();
        // Selected directions are combined with bitwise OR into one flag value; with none selected
        // the result is 0.
        return !options.Any() ? 0 : options.Aggregate( (a, b) => a | b );
    }

    internal void ResolveMissinElementTypesByDefaultValue()
    {
        foreach ( var elementType in ElementTypes )
        {
            // Only element types whose selection is unset (null) take their default; explicit true
            // or false choices are kept.
            if ( !elementType.Selected.HasValue ) elementType.Selected = elementType.DefaultValue;
        }
    }

    internal void ResetMissingElementTypes()
    {
        foreach ( var elementType in ElementTypes )
        {
            // Clears every missing flag, so ElementTypesMissing reports false afterwards.
            elementType.Missing = false;
        }
    }
}
