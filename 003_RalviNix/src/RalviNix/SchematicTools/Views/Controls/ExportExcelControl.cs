/*
 * A button that, when clicked, opens the Excel export dialog and, only if the user confirms, hands
 * an ExportDocument with the chosen file name and properties to the button's command. The three
 * dependency properties feed the dialog: AllParameters lists every choice, while
 * ExportModelProperties plus the mapped SelectedParameters form the initial selection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using App.Spreadsheets;
using RalviNix.SchematicTools.Exporters;
using RalviNix.SchematicTools.Parameters;
using RalviNix.SchematicTools.Views.ViewModels;

namespace RalviNix.SchematicTools.Views.Controls
{
    internal class ExportExcelControl : Button
    {
        public static readonly DependencyProperty AllParametersProperty =
            DependencyProperty.Register(ea.CoordinateFormat.au(), typeof(IEnumerable<IExportProperty>), typeof(ExportExcelControl),
                new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedParametersProperty =
            DependencyProperty.Register(ea.CoordinateFormat.aV(), typeof(IEnumerable<IElementParameter>), typeof(ExportExcelControl),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ExportModelPropertiesProperty =
            DependencyProperty.Register(ea.CoordinateFormat.av(), typeof(IEnumerable<IExportProperty>), typeof(ExportExcelControl),
                new PropertyMetadata(null));

        public IEnumerable<IExportProperty> AllParameters
        {
            get => (IEnumerable<IExportProperty>)GetValue(AllParametersProperty);
            set => SetValue(AllParametersProperty, value);
        }

        public IEnumerable<IElementParameter> SelectedParameters
        {
            get => (IEnumerable<IElementParameter>)GetValue(SelectedParametersProperty);
            set => SetValue(SelectedParametersProperty, value);
        }

        public IEnumerable<IExportProperty> ExportModelProperties
        {
            get => (IEnumerable<IExportProperty>)GetValue(ExportModelPropertiesProperty);
            set => SetValue(ExportModelPropertiesProperty, value);
        }

        protected override void OnClick()
        {
            // Enumerable.Union drops duplicates according to their equality, and it throws if
            // ExportModelProperties is null, so that property must be bound before a click.
            IEnumerable<IExportProperty> selectedParameters =
                ExportModelProperties.Union(new ExportPropertyMapper().Map(SelectedParameters));
            var model = new ExcelExportViewModel(AllParameters, selectedParameters);

            var window = new ExportExcelView(model);

            bool? result = window.ShowDialog();

            // Cancelling or closing the dialog returns here without calling base.OnClick, so no
            // Click event fires and the command does not run.
            if (!result.GetValueOrDefault()) return;

            // CommandParameter must be set before base.OnClick, which raises Click and executes
            // the bound command with this parameter.
            CommandParameter = new ExportDocument()
            {
                FileName = model.FileName,
                Properties = model.SelectedParameters,
            };
            base.OnClick();
        }
    }
}
