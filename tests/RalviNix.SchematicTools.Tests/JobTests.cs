using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using App.Spreadsheets;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SchematicTools.Exporters;
using RalviNix.SchematicTools.ExternalEvents;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using Xunit;

namespace RalviNix.SchematicTools.Tests
{
    public class JobTests
    {
        private static MepSystemSectionViewModel Section(ISchematicNode node, double velocity, double length, double diameter, double k) =>
            new MepSystemSectionViewModel(node)
            {
                Velocity = UnitUtils.ConvertToInternalUnits(velocity, UnitTypeId.MetersPerSecond),
                Length = UnitUtils.ConvertToInternalUnits(length, UnitTypeId.Meters),
                HydraulicDiameter = UnitUtils.ConvertToInternalUnits(diameter, UnitTypeId.Millimeters),
                kValue = k,
                FrictionLossAdjFactor = 1.0,
            };

        private static double Pascals(double internalValue) => UnitUtils.ConvertFromInternalUnits(internalValue, UnitTypeId.Pascals);

        [Fact]
        public void Calculate_gives_a_runs_pressure_drop_as_by_hand()
        {
            // Beneath RunFinder (its settings file is named by a hidden table): the sections of one run, as
            // SchematicViewModel.CalculateSystemPerformance computes them.
            var m = new DuctModel();
            var duct = m.Duct(new XYZ(0, 0, 10), new XYZ(10, 0, 10));
            var node = (SchematicElementNode)duct;
            var first = Section(node, 5, 10, 400, 0.5);
            var second = Section(node, 5, 10, 400, 0.0);
            var run = new MepSystemRunViewModel(new List<MepSystemSectionViewModel> { first, second }, new MepSystemRun(), 1);
            var calculator = new DuctPressureCalculator(0.09 / 304.8, m.Document);

            run.Sections.ForEach(calculator.CalculatePressureDrop);
            run.Refresh();

            // Pv = 0.6·5² = 15 Pa; fitting 0.5·15 = 7.5 Pa. Re = 66.4·400·5 = 132800,
            // f = 0.11·(0.09/400 + 68/132800)^0.25 = 0.018126; Δp/L = f·(1000/400)·1.2·5²/2 = 0.6797 Pa/m.
            Assert.Equal(15.0, Pascals(first.VelocityPressure), 3);
            Assert.Equal(7.5, Pascals(first.FittingPressureDrop), 3);
            Assert.Equal(6.797, Pascals(first.StraightPressureDrop), 2);
            Assert.Equal(6.797 * 2 + 7.5, Pascals(run.TotalPressureDrop), 2);
        }

        [Fact]
        public void Calculate_from_a_picked_terminal_gives_the_root_no_diameter()
        {
            // Beneath RunFinder: the picked root has no input connector, so BuildRun's diameter is null for it, as its area.
            var m = new DuctModel();
            var terminal = m.Terminal(new XYZ(0, 0, 10), 0.5);
            m.Connect(terminal, m.Duct(new XYZ(0, 0, 10), new XYZ(10, 0, 10)));
            var schematic = GraphFactories.CreateSchematic(m.Document, terminal.Id.IntegerValue, SchematicType.DuctSystem);

            Assert.Null(new NodeDiameterCalculator(new Models.Schematic.Repository.ElementRepository(m.Document)).GetNodeSize(schematic.RootNode));
        }

        [Fact]
        public void Pressure_drop_is_among_the_parameters_the_calculate_button_toggles()
        {
            // SchematicViewModel's CalculatePressureDropCommand toggles the parameter of this type; its window is WPF.
            // The provider's constructor loads the saved names (UserSettings' key is a hidden table): the node
            // parameters are gathered beneath it.
            var m = new DuctModel();
            var duct = m.Duct(new XYZ(0, 0, 10), new XYZ(10, 0, 10));
            var schematic = GraphFactories.CreateSchematic(m.Document, duct.Id.IntegerValue, SchematicType.DuctSystem);
            var provider = (ParameterSuggestionProvider)FormatterServices.GetUninitializedObject(typeof(ParameterSuggestionProvider));
            foreach (var (name, value) in new (string, object)[] { ("document", m.Document), ("graph", GraphFactories.CreateElementGraph(m.Document, schematic)), ("parameters", new HashSet<Parameters.IElementParameter>()) })
                typeof(ParameterSuggestionProvider).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(provider, value);
            typeof(ParameterSuggestionProvider).GetMethod("AddNodeParameters", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(provider, new object[] { schematic.RootNode });

            Assert.Equal("Pressure drop", provider.FindByType(typeof(ExportProperties.RoughnessSettings))?.FullName);
        }

        [Fact]
        public void Excel_run_table_holds_a_row_per_section_in_display_units()
        {
            // Beneath SpreadsheetExporter.Save, whose OpenXML part ids come from a hidden table.
            var m = new DuctModel();
            var node = (SchematicElementNode)m.Duct(new XYZ(0, 0, 10), new XYZ(10, 0, 10));
            var section = Section(node, 5, 10, 400, 0.5);
            section.Title = "Round Duct";
            var properties = new PropertyDescriptions().GetDescription<MepSystemSectionViewModel>(m.Document.GetUnits()).ToList();

            var table = new ExcelRunSections(properties, new[] { section }).GetTable();

            Assert.Equal(1, table.Rows.Count);
            Assert.Equal(properties.Count, table.Columns.Count);
            var row = properties.Select((p, i) => (p.Title, Value: (string)table.Rows[0][i])).ToDictionary(c => c.Title, c => c.Value);
            Assert.Equal("Round Duct", row["Title"]);
            Assert.Equal("10000", row["Length"]);
            Assert.Equal("5", row["Velocity"]);
        }

        [Fact]
        public void Flow_arrows_are_placed_on_the_graphs_ducts_then_cleared_when_outside_the_graph()
        {
            var m = new DuctModel();
            var first = m.Duct(new XYZ(0, 0, 10), new XYZ(10, 0, 10));
            var second = m.Duct(new XYZ(10, 0, 10), new XYZ(20, 0, 10));
            m.Connect(first, second);
            var graph = GraphFactories.CreateElementGraph(m.Document, GraphFactories.CreateSchematic(m.Document, first.Id.IntegerValue, SchematicType.DuctSystem));
            var app = new UIApplication { ActiveUIDocument = new UIDocument(m.Document) };
            ExternalEvent.Application = app;

            new SetFlowArrowEventHandler().Raise(FlowDirection.Forward, graph.Vertices.First(), graph);
            var arrows = m.Document.Elements.OfType<FamilyInstance>().Where(a => a.Symbol?.Name == "FlowArrow").ToList();
            Assert.Equal(new[] { first.Id.IntegerValue.ToString() }, arrows.Select(a => a.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString()));
            Assert.Equal(0.0, ((LocationPoint)arrows[0].Location).Rotation, 6);

            new ClearFlowArrowEventHandler().Raise(graph.Vertices.First(), new ElementGraph());
            Assert.Empty(m.Document.Elements.OfType<FamilyInstance>().Where(a => a.Symbol?.Name == "FlowArrow"));
        }

        [Fact]
        public void Section_box_of_the_3d_view_takes_the_bounds()
        {
            var m = new DuctModel();
            var view = m.Document.Add(new View3D { Name = "{3D}" });
            ExternalEvent.Application = new UIApplication { ActiveUIDocument = new UIDocument(m.Document) };
            var box = new BoundingBoxXYZ { Min = new XYZ(0, 0, 0), Max = new XYZ(10, 5, 3) };

            new SetSectionBoxEventHandler().Raise(new RevitViewModel { Id = view.Id.IntegerValue }, box);

            Assert.Same(box, view.GetSectionBox());
            Assert.Same(view, m.Document.ActiveView);
        }

        [Fact]
        public void Edited_value_is_written_to_the_element_in_its_storage_type()
        {
            // ApplyElementParameterValueEventHandler writes through BuiltInParameter.SetValue (its closing
            // message box needs a desktop).
            var m = new DuctModel();
            var duct = m.Duct(new XYZ(0, 0, 10), new XYZ(10, 0, 10));
            var mark = duct.AddParameter(new Parameter("Mark", StorageType.String));
            var offset = duct.AddParameter(new Parameter("Offset", StorageType.Double) { DisplayUnit = UnitTypeId.Millimeters });
            var parameter = new Parameters.BuiltInParameter(BuiltInCategory.OST_DuctCurves, offset, m.Document);

            Assert.True(new Parameters.BuiltInParameter(BuiltInCategory.OST_DuctCurves, mark, m.Document).SetValue(duct, "A-1"));
            Assert.True(parameter.SetValue(duct, "304.8"));
            Assert.False(parameter.SetValue(duct, "abc"));
            Assert.Equal("A-1", mark.AsString());
            Assert.Equal(1.0, offset.AsDouble(), 9);
            Assert.Contains(duct.Id, m.Document.Modified);
        }
    }
}
