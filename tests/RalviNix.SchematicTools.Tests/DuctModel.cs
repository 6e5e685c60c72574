using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace RalviNix.SchematicTools.Tests
{
    /// <summary>
    /// A small supply-air model built with the stand-in: level 1 at 0 ft, round ducts joined by a tee,
    /// ending in air terminals.
    /// </summary>
    internal class DuctModel
    {
        public readonly Document Document = new Document();
        public readonly Level Level;

        public DuctModel()
        {
            Level = Document.Add(new Level { Name = "Level 1", Elevation = 0 });
            Document.ActiveView = Document.Add(new View { Name = "Level 1", ViewType = ViewType.FloorPlan, GenLevel = Level });
        }

        public Duct Duct(XYZ start, XYZ end, double diameter = 1.0)
        {
            // The start connector is added before the end one, so a duct's first connector is at
            // its start and its last is at its end; TeeRun relies on that order.
            var duct = Document.Add(new Duct { Name = "Round Duct", Location = new LocationCurve(Line.CreateBound(start, end)), Diameter = diameter });
            AddConnector(duct.ConnectorManager, start, diameter);
            AddConnector(duct.ConnectorManager, end, diameter);
            return duct;
        }

        public FamilyInstance Fitting(BuiltInCategory category, XYZ at, PartType partType, params XYZ[] connectorPoints)
        {
            // Each fitting gets its own FamilySymbol, named after its category and with that
            // category.
            var symbol = Document.Add(new FamilySymbol { Name = category.ToString(), FamilyName = category + " family", Category = new Category(category) });
            var instance = Document.Add(new FamilyInstance { Name = symbol.Name, Symbol = symbol, Category = symbol.Category, Location = new LocationPoint(at) });
            instance.MEPModel.PartType = partType;
            foreach (var point in connectorPoints)
                AddConnector(instance.MEPModel.ConnectorManager, point, 1.0);
            return instance;
        }

        public FamilyInstance Terminal(XYZ at, double flow)
        {
            // A terminal is a fitting with a single connector at its own location, so a duct
            // ending at that point can be joined to it with Connect.
            var terminal = Fitting(BuiltInCategory.OST_DuctTerminal, at, PartType.Undefined, at);
            // The flow is stored as a double under the duct flow parameter, in the air-flow spec.
            terminal.AddParameter(new Parameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM, StorageType.Double, SpecTypeId.AirFlow)).Set(flow);
            return terminal;
        }

        /// <summary>Joins the connectors of two elements that stand at the same point.</summary>
        public void Connect(Element a, Element b)
        {
            var ca = Connectors(a);
            var cb = Connectors(b);
            // First throws when no two connectors coincide. When several pairs coincide, as with a
            // tee whose connectors share one point, the first pair in connector order is joined,
            // whichever it is.
            var pair = ca.SelectMany(x => cb.Select(y => (x, y))).First(p => p.x.Origin.IsAlmostEqualTo(p.y.Origin));
            pair.x.ConnectTo(pair.y);
        }

        /// <summary>
        /// Any element that is neither an MEPCurve nor a FamilyInstance makes the cast throw.
        /// </summary>
        public static Connector[] Connectors(Element element) =>
            (element is MEPCurve curve ? curve.ConnectorManager : ((FamilyInstance)element).MEPModel.ConnectorManager).Connectors.Cast<Connector>().ToArray();

        private static void AddConnector(ConnectorManager manager, XYZ at, double diameter)
        {
            var connector = manager.Add(at);
            // The radius is half the diameter: a 1 ft duct gives 0.5 and a 0.5 ft duct gives 0.25.
            connector.Radius = diameter / 2;
            // Every connector starts as supply air; the pipe test rewrites the domain and system
            // type afterwards.
            connector.DuctSystemType = DuctSystemType.SupplyAir;
        }
    }
}
