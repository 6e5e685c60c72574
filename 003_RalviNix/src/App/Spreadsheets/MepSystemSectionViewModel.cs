/*
 * One section row of the table. The descriptive and input properties raise no change notice, while
 * the four loss values have setters that notify bindings. Setting StraightPressureDrop or
 * FittingPressureDrop also announces TotalPressureDrop, because that total is recomputed from them
 * on every read.
 */
using RalviNix.RevitBox.Mvvm;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using Numerics;

namespace App.Spreadsheets
{
    /// <summary>
    /// A section of a run in the pressure-loss table (internal units); the pressure calculator
    /// fills its losses.
    /// </summary>
    internal class MepSystemSectionViewModel : BaseViewModel, IPressureLossData, ISchematicNodeHolder
    {
        /// <summary>
        /// Backing fields for the four notifying loss properties.
        /// </summary>
        private double _frictionLoss;
        private double _straightPressureDrop;
        private double _velocityPressure;
        private double _fittingPressureDrop;

        public MepSystemSectionViewModel(ISchematicNode node)
        {
            Node = node;
        }

        public ISchematicNode Node { get; }
        /// <summary>
        /// Setting any of these plain properties raises no PropertyChanged, so a bound view picks
        /// up a new value only when something else makes it re-read.
        /// </summary>
        public string Title { get; set; }
        public string Category { get; set; }
        public string Size { get; set; }
        public double Airflow { get; set; }
        public double Velocity { get; set; }
        public double Area { get; set; }
        public double Length { get; set; }
        public double HydraulicDiameter { get; set; }
        public double kValue { get; set; }
        public double BranchFactor { get; set; }
        public double FrictionLossAdjFactor { get; set; }
        /// <summary>
        /// Part of TotalPressureDrop, but unlike the two loss setters below, setting it does not
        /// announce the total.
        /// </summary>
        public double EquipmentPressureDrop { get; set; }
        /// <summary>
        /// Computed on every read; for example, kValue 0.3 and BranchFactor 0.2 give 0.5.
        /// </summary>
        public double TotalK => kValue + BranchFactor;

        public double FrictionLoss { get => _frictionLoss; set { _frictionLoss = value; OnPropertyChanged(nameof(FrictionLoss)); } }
        /// <summary>
        /// For example, straight 40, fitting 25 and equipment 10 give a TotalPressureDrop of 75.
        /// </summary>
        public double StraightPressureDrop { get => _straightPressureDrop; set { _straightPressureDrop = value; OnPropertyChanged(nameof(StraightPressureDrop)); OnPropertyChanged(nameof(TotalPressureDrop)); } }
        public double VelocityPressure { get => _velocityPressure; set { _velocityPressure = value; OnPropertyChanged(nameof(VelocityPressure)); } }
        public double FittingPressureDrop { get => _fittingPressureDrop; set { _fittingPressureDrop = value; OnPropertyChanged(nameof(FittingPressureDrop)); OnPropertyChanged(nameof(TotalPressureDrop)); } }

        /// <summary>
        /// Straight-duct, fitting and equipment losses of the section.
        /// </summary>
        public double TotalPressureDrop => StraightPressureDrop + FittingPressureDrop + EquipmentPressureDrop;
    }
}
