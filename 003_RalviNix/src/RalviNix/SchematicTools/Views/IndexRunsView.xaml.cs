/*
 * A WPF user control that wires its text box and columns to values at runtime instead of in XAML.
 * The constructor only loads the markup, and Init must then be given a Revit Document. Init stores
 * it and calls Update, which reads the document's units and creates one Binding per target, each
 * with a DI_CONST property path and a converter built from those units. Only the value text box
 * and the duct area column write edits back; every other binding only displays.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RalviNix.SchematicTools.Views.ValueFormat;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.DomainOntology;
using App.Spreadsheets;
using Numerics;
using Binding = System.Windows.Data.Binding;

namespace RalviNix.SchematicTools.Views {
    /// <summary>
    /// Interaction logic for IndexRunsView.xaml
    /// </summary>
    public partial class IndexRunsView : System.Windows.Controls.UserControl {
        /// <summary>
        /// Source of the units handed to every converter; it stays null until Init runs.
        /// </summary>
        private Document _doc;

        /// <summary>
        /// No bindings exist after this call alone; Init has to run before the text box and columns
        /// show converted values.
        /// </summary>
        public IndexRunsView() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Calling Init again rebuilds every binding from the document's current units. Passing
        /// null makes Update throw a NullReferenceException at GetUnits.
        /// </summary>
        public void Init(Document document) {
            _doc = document;
            Update();
        }

        void Update() {
            // Units are read once here and shared by all converters, so a later unit change shows
            // only after Update runs again through Init.
            var units = _doc.GetUnits();

            // With TwoWay and LostFocus, typed text is converted back and written to the source
            // when the text box loses focus, not on each keystroke.
            var valueBinding = new Binding() {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                Converter = new AirflowValueConvert(units),
                Path = new PropertyPath(DI_CONST.IR_HVAC_VOLEMTRYFLOW)
            };
            // SetBinding replaces any earlier binding on TextProperty, so repeated Init calls do
            // not stack bindings.
            valueTextBox.SetBinding(TextBox.TextProperty, valueBinding);

            var flowRateBinding = new Binding() {
                Converter = new AirflowValueConvert(units),
                Mode = BindingMode.OneWay,
                Path = new PropertyPath(DI_CONST.IR_HVAC_AFDA),
            };
            // Assigning the column's Binding replaces the previous one, and OneWay means the
            // column never writes back.
            flowRateColumn.Binding = flowRateBinding;

            var velocityBinding = new Binding() {
                Converter = new ScaledValueConverter(units),
                Mode = BindingMode.OneWay,
                Path = new PropertyPath(DI_CONST.IR_HVAC_MAXVEL),
            };
            velocityColumn.Binding = velocityBinding;

            var endTimeBinding = new Binding() {
                Converter = new LengthValueConverter(units),
                Mode = BindingMode.OneWay,
                Path = new PropertyPath(DI_CONST.IR_HVAC_PLANNEDLENGTH),
            };
            endTimeColumn.Binding = endTimeBinding;

            var pressureBinding = new Binding() {
                Mode = BindingMode.OneWay,
                Converter = new TimeValueConverter(units),
                Path = new PropertyPath(DI_CONST.IR_HVAC_PRESSLOSS),
            };
            pressureColumn.Binding = pressureBinding;

            var temperatureBinding = new Binding() {
                Mode = BindingMode.OneWay,
                Converter = new UnitDisplayConverter(units),
                Path = new PropertyPath(DI_CONST.IR_HVAC_TEMPERATURE),
            };
            temperatureColumn.Binding = temperatureBinding;

            var updatedBinding = new Binding() {
                Mode = BindingMode.OneWay,
                Converter = new UnitDisplayConverter(units),
                Path = new PropertyPath(DI_CONST.IR_HVAC_UPDATED),
            };
            updatedColumn.Binding = updatedBinding;

            var ductLengthBinding = new Binding() {
                Mode = BindingMode.OneWay,
                Converter = new UnitDisplayConverter(units),
                Path = new PropertyPath(DI_CONST.IR_HVAC_DUCTLENGTH),
            };
            ductLengthColumn.Binding = ductLengthBinding;

            // This is the only column binding here that is TwoWay, so an edit passes back through
            // UnitDisplayConverter when the editing element loses focus.
            var ductAreaBinding = new Binding() {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                Converter = new UnitDisplayConverter(units),
                Path = new PropertyPath(DI_CONST.IR_HVAC_DUCTAREA),
            };
            ductAreaColumn.Binding = ductAreaBinding;

            var notesBinding = new Binding() {
                Mode = BindingMode.OneWay,
                Converter = new UnitDisplayConverter(units),
                Path = new PropertyPath(DI_CONST.IR_HVAC_NOTES),
            };
            notesColumn.Binding = notesBinding;

            var airflowBinding = new Binding() {
                Mode = BindingMode.OneWay,
                Converter = new AirflowValueConvert(units),
                Path = new PropertyPath(DI_CONST.IR_HVAC_AIRFLOW),
            };
            this.airflowColumn.Binding = airflowBinding;

            // This reads the same IR_HVAC_AIRFLOW path as airflowColumn but through its own
            // converter instance.
            var secondaryAirflowBinding = new Binding() {
                Mode = BindingMode.OneWay,
                Converter = new AirflowValueConvert(units),
                Path = new PropertyPath(DI_CONST.IR_HVAC_AIRFLOW),
            };
            this.secondaryAirflowColumn.Binding = secondaryAirflowBinding;

            // This reads the same IR_HVAC_NOTES path as notesColumn.
            var nameBinding = new Binding() {
                Mode = BindingMode.OneWay,
                Converter = new UnitDisplayConverter(units),
                Path = new PropertyPath(DI_CONST.IR_HVAC_NOTES),
            };
            this.nameColumn.Binding = nameBinding;
        }
    }
}
