// Stand-in for Revit's Autodesk.Revit.DB.FabricationPart: a fabrication duct, pipe, hanger or containment part with its connectors.
namespace Autodesk.Revit.DB
{
    public class FabricationPart : Element
    {
        public FabricationPart()
        {
            ConnectorManager = new ConnectorManager(this);
        }

        public ConnectorManager ConnectorManager { get; }
        public int ServiceId { get; set; }
        public string ServiceName { get; set; } = string.Empty;
        public Dictionary<FabricationDimensionDefinition, double> DimensionValues { get; } = new Dictionary<FabricationDimensionDefinition, double>();
        public IList<FabricationDimensionDefinition> GetDimensions() => DimensionValues.Keys.ToList();
        public double GetDimensionValue(FabricationDimensionDefinition dimension) => DimensionValues.TryGetValue(dimension, out var value) ? value : 0;
        public bool IsAStraight() => Location is LocationCurve;
        public bool IsTap { get; set; }
        public bool IsATap() => IsTap;
        public XYZ Origin { get; set; } = XYZ.Zero;

        public Transform Transform { get; set; } = Transform.Identity;
        public double LiningThickness { get; set; }
        public double InsulationThickness { get; set; }
        public bool HasLining => LiningThickness > 0;
        public bool HasInsulation => InsulationThickness > 0;
        public Transform GetTransform() => Transform;
    }
}
