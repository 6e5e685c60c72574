// Stand-in for Revit's Autodesk.Revit.DB.MEPCurve: a duct or pipe segment with its connectors.
namespace Autodesk.Revit.DB
{
    public class MEPCurve : Element
    {
        public MEPCurve()
        {
            ConnectorManager = new ConnectorManager(this);
        }

        public ConnectorManager ConnectorManager { get; }
        public double Diameter { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Level ReferenceLevel { get; set; }
    }
}
