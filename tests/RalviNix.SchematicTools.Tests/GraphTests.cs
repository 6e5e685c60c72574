/*
 * Builds duct models with DuctModel and checks what GraphFactories makes of them: the schematic
 * found from a root element id, the element graph with one node per element, the level, branch and
 * main-route marks on those nodes, and the schematic's name from the system type. It also checks
 * the air-flow and velocity export properties computed over that graph and the positions
 * TreeSchematicLayout gives the nodes. Graph nodes are looked up by the elements' integer ids.
 */
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using SchematicLayout;
using Xunit;

namespace RalviNix.SchematicTools.Tests
{
    public class GraphTests
    {
        [Fact]
        public void Air_flow_sums_the_terminals_downstream_and_velocity_is_flow_over_area()
        {
            var m = new DuctModel();
            var (main, tee, straight, side, t1, t2) = TeeRun(m);
            var schematic = GraphFactories.CreateSchematic(m.Document, main.Id.IntegerValue, SchematicType.DuctSystem);
            var graph = GraphFactories.CreateElementGraph(m.Document, schematic);
            var node = graph.Vertices.ToDictionary(n => n.Id);
            var airFlow = new ExportProperties.AirFlowParameter(m.Document, graph, schematic.RootNode);

            // The tee carries both terminals downstream of it: 0.5 from t1 plus 0.25 from t2 gives
            // 0.75.
            Assert.Equal(0.75, airFlow.GetFlow(node[tee.Id.IntegerValue]), 9);
            // Only t2 lies beyond the side duct, so its flow is 0.25.
            Assert.Equal(0.25, airFlow.GetFlow(node[side.Id.IntegerValue]), 9);
            // The side duct's inlet is round, Ø 0.5 ft: 0.25 ft³/s over π·0.25² ft².
            Assert.Equal(0.25 / (System.Math.PI * 0.0625), new ExportProperties.VelocityParameter(m.Document, airFlow).GetVelocity(node[side.Id.IntegerValue]).Value, 9);
        }

        [Fact]
        public void Elements_take_the_level_at_or_below_them_and_a_riser_marks_the_transition()
        {
            var m = new DuctModel();
            // Level 2 at 10 ft: the low duct runs at 5 ft and the high duct at 15 ft, so they fall
            // on different levels.
            m.Document.Add(new Level { Name = "Level 2", Elevation = 10 });
            var low = m.Duct(new XYZ(0, 0, 5), new XYZ(10, 0, 5));
            var riser = m.Duct(new XYZ(10, 0, 5), new XYZ(10, 0, 15));
            var high = m.Duct(new XYZ(10, 0, 15), new XYZ(20, 0, 15));
            m.Connect(low, riser);
            m.Connect(riser, high);

            var schematic = GraphFactories.CreateSchematic(m.Document, low.Id.IntegerValue, SchematicType.DuctSystem);
            var graph = GraphFactories.CreateElementGraph(m.Document, schematic);
            var node = graph.Vertices.ToDictionary(n => n.Id);

            // The riser enters at 5 ft, so it stands on Level 1; the duct at 15 ft on Level 2.
            Assert.Equal(new[] { "Level 1", "Level 1", "Level 2" }, new Element[] { low, riser, high }.Select(e => node[e.Id.IntegerValue].Level.Name));
            // Both the riser and the first duct on Level 2 are marked as level transitions.
            Assert.True(node[riser.Id.IntegerValue].IsLevelTransition && node[high.Id.IntegerValue].IsLevelTransition);
        }

        /// <summary>
        /// The tee's three connectors all stand at (10, 0, 10), so Connect could join any of them.
        /// They are therefore joined by index instead: tc[0] to main's end, tc[1] to the straight
        /// duct's start and tc[2] to the side duct's start. The terminals sit at the far ends,
        /// where each has a single coincident pair: t1 with 0.5 flow after the 1 ft straight duct,
        /// and t2 with 0.25 flow after the 0.5 ft side duct.
        /// </summary>
        private static (Element, Element, Element, Element, Element, Element) TeeRun(DuctModel m)
        {
            var main = m.Duct(new XYZ(0, 0, 10), new XYZ(10, 0, 10));
            var tee = m.Fitting(BuiltInCategory.OST_DuctFitting, new XYZ(10, 0, 10), PartType.Tee, new XYZ(10, 0, 10), new XYZ(10, 0, 10), new XYZ(10, 0, 10));
            var straight = m.Duct(new XYZ(10, 0, 10), new XYZ(20, 0, 10));
            var side = m.Duct(new XYZ(10, 0, 10), new XYZ(10, 10, 10), 0.5);
            var t1 = m.Terminal(new XYZ(20, 0, 10), 0.5);
            var t2 = m.Terminal(new XYZ(10, 10, 10), 0.25);
            var tc = tee.MEPModel.ConnectorManager.Connectors.Cast<Connector>().ToArray();
            main.ConnectorManager.Connectors.Cast<Connector>().Last().ConnectTo(tc[0]);
            straight.ConnectorManager.Connectors.Cast<Connector>().First().ConnectTo(tc[1]);
            side.ConnectorManager.Connectors.Cast<Connector>().First().ConnectTo(tc[2]);
            m.Connect(straight, t1);
            m.Connect(side, t2);
            return (main, tee, straight, side, t1, t2);
        }

        [Fact]
        public void Duct_run_becomes_a_graph_with_levels_branches_and_a_layout()
        {
            var m = new DuctModel();
            var (main, tee, straight, side, t1, t2) = TeeRun(m);
            var schematic = GraphFactories.CreateSchematic(m.Document, main.Id.IntegerValue, SchematicType.DuctSystem);
            var graph = GraphFactories.CreateElementGraph(m.Document, schematic);
            // The layout is built from the schematic's levels and the graph, starting at the root
            // node.
            var layout = new TreeSchematicLayout(schematic.Levels, 1.0).Create(graph, schematic.RootNode);

            var byId = graph.Vertices.ToDictionary(n => n.Id);
            // The walk from main must reach every element of the run exactly once: six nodes, no
            // more.
            Assert.Equal(new[] { main.Id, tee.Id, straight.Id, side.Id, t1.Id, t2.Id }.Select(id => id.IntegerValue).OrderBy(x => x), byId.Keys.OrderBy(x => x));
            // Everything runs at 10 ft, and the only level is Level 1 at 0 ft.
            Assert.All(graph.Vertices, n => Assert.Equal("Level 1", n.Level.Name));
            // The wider straight duct carries the main route; the side duct opens branch "1".
            Assert.True(new Element[] { main, tee, straight, t1 }.All(e => byId[e.Id.IntegerValue].IsOnMainRoute && byId[e.Id.IntegerValue].Branch.Label == "Main"));
            Assert.Equal("1", byId[side.Id.IntegerValue].Branch.Label);
            // The single branch off the main route gives an indentation depth of 1.
            Assert.Equal(1, schematic.MaxIndentation);
            Assert.Equal(Models.TreeNodeType.AirTerminal, byId[t2.Id.IntegerValue].NodeType);
            // The main route is laid out on one line from the root; the branch leaves it.
            var at = layout.NodeLocations.ToDictionary(p => p.Key.Id, p => p.Value);
            // The root element sits at the layout's origin.
            Assert.Equal(new System.Windows.Point(0, 0), at[main.Id.IntegerValue]);
            Assert.True(new Element[] { tee, straight, t1 }.All(e => at[e.Id.IntegerValue].Y == 0 && at[e.Id.IntegerValue].X > 0));
            Assert.NotEqual(0, at[side.Id.IntegerValue].Y);
        }

        [Fact]
        public void Equipment_without_connectors_picked_as_root_stands_alone_in_its_graph()
        {
            // A family with no connectors has an MEP model but no connector manager.
            var m = new DuctModel();
            // No connector points are given, so the unit gets no connectors.
            var unit = m.Fitting(BuiltInCategory.OST_MechanicalEquipment, new XYZ(0, 0, 10), PartType.Undefined);
            unit.MEPModel.ConnectorManager = null;

            var schematic = GraphFactories.CreateSchematic(m.Document, unit.Id.IntegerValue, SchematicType.DuctSystem);
            var graph = GraphFactories.CreateElementGraph(m.Document, schematic);

            // With no connector to give a system type, the schematic takes this name.
            Assert.Equal("UndefinedSystemType", schematic.Name);
            // The graph holds only the root, since there is nothing to walk to.
            Assert.Equal(new[] { unit.Id.IntegerValue }, graph.Vertices.Select(n => n.Id));
        }

        [Fact]
        public void Pipe_system_is_walked_through_its_piping_connectors()
        {
            var m = new DuctModel();
            var (main, tee, straight, side, t1, t2) = TeeRun(m);
            var elements = new[] { main, tee, straight, side, t1, t2 };
            // Every connector is switched to piping and to domestic cold water, so a pipe-system
            // walk can follow the same duct geometry.
            foreach (var connector in elements.SelectMany(DuctModel.Connectors))
            {
                connector.Domain = Domain.DomainPiping;
                connector.PipeSystemType = Autodesk.Revit.DB.Plumbing.PipeSystemType.DomesticColdWater;
            }

            var schematic = GraphFactories.CreateSchematic(m.Document, main.Id.IntegerValue, SchematicType.PipeSystem);
            var graph = GraphFactories.CreateElementGraph(m.Document, schematic);

            // The schematic is named after the pipe system type the connectors carry.
            Assert.Equal("DomesticColdWater", schematic.Name);
            Assert.Equal(elements.Select(e => e.Id.IntegerValue).OrderBy(x => x), graph.Vertices.Select(n => n.Id).OrderBy(x => x));
            // Six nodes and five edges (main–tee, tee–straight, tee–side, straight–t1, side–t2)
            // make a tree with no doubled edges.
            Assert.Equal(5, graph.EdgeCount);
        }
    }
}
