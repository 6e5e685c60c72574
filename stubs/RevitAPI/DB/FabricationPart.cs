// Stand-in for Revit's Autodesk.Revit.DB.FabricationPart: a fabrication part with its connectors.
namespace Autodesk.Revit.DB
{
    public class FabricationPart : Element
    {
        public FabricationPart()
        {
            ConnectorManager = new ConnectorManager(this);
        }

        public ConnectorManager ConnectorManager { get; }
        public int ItemCustomId { get; set; }
        public string ProductName { get; set; } = string.Empty;
        public bool IsAStraight() => Location is LocationCurve;
        public bool IsTap { get; set; }
        public bool IsATap() => IsTap;
        public XYZ Origin { get; set; } = XYZ.Zero;
    }
}
