// Stand-in for Revit's Autodesk.Revit.DB.MEPCurve: a duct, pipe, cable tray, conduit or wire: a curve with connectors.
namespace Autodesk.Revit.DB
{
    public class MEPCurve : Element
    {
        public MEPCurve()
        {
            ConnectorManager = new ConnectorManager(this);
        }

        public ConnectorManager ConnectorManager { get; }
        public MEPSystem MEPSystem { get; set; }
        public double Diameter { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
