/*
 * Holds two view models for fabrication settings. FabricationServiceViewModel is a checkable
 * service entry identified by its integer Id, with Title taken from Name.
 * FabricationSharedParameterViewModel wraps a FabricationSharedParameterModel and reads most
 * values straight from it. Only ParameterName can be edited, and the change is written back to the
 * model.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.ViewModels
{
    public class FabricationServiceViewModel : INotifyPropertyChanged, ISelectableType, IEquatable<FabricationServiceViewModel>
    {
        public string Name { get; set; }

        public int Id { get; }

        public FabricationServiceViewModel(int id)
        {
            Id = id;
        }

        private bool? _selected;

        /// <summary>
        /// Null, true and false are all allowed; the setter raises PropertyChanged only on an
        /// actual change.
        /// </summary>
        public bool? Selected
        {
            get => _selected;
            set
            {
                if (_selected == value)
                    return;

                _selected = value;
                OnPropertyChanged();
            }
        }

        public string Title => Name;

        public bool Highlighted => false;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool Equals(FabricationServiceViewModel other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Id == other.Id;
        }

        /// <summary>
        /// Requires the exact runtime type, so an instance of a derived type never equals a base
        /// instance here. The typed overload compares Ids only.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((FabricationServiceViewModel)obj);
        }

        /// <summary>
        /// Returning the Id itself keeps the hash consistent with equality by Id.
        /// </summary>
        public override int GetHashCode()
        {
            return Id;
        }
    }

    public class FabricationSharedParameterViewModel : INotifyPropertyChanged
    {
        public FabricationSharedParameterModel Model { get; }

        public FabricationSharedParameterViewModel(
            FabricationSharedParameterModel model)
        {
            // A null model is rejected at once, since every property reads through it.
            Model = model ?? throw new ArgumentNullException(nameof(model));
        }

        // Properties that don't change
        public string Service => Model.Service;
        public string Dimension => Model.Dimension;
        public string DimensionType => Model.DimensionType;
        public Guid Guid => Model.Guid;
        public bool ShouldHideWhenNoValue => Model.ShouldHideWhenNoValue;
        public bool NeedsSchemaMigration => Model.NeedsSchemaMigration;
        public FabricationDimensionUnitType UnitType => Model.UnitType;
        public BuiltInCategory Category => Model.Category;
        
        /// <summary>
        /// Writes straight to the model, and setting the same name does nothing. A new name clears
        /// the model's Guid to Guid.Empty without raising a notification for Guid.
        /// </summary>
        public string ParameterName
        {
            get => Model.ParameterName;
            set
            {
                if (Model.ParameterName == value)
                    return;

                Model.ParameterName = value;
                Model.Guid = Guid.Empty; // reset guid when parameter name changes
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ParameterName)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
