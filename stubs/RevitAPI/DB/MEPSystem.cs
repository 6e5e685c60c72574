// Stand-in for Revit's Autodesk.Revit.DB.MEPSystem: an MEP system with its elements and connectors.
namespace Autodesk.Revit.DB
{
    public class MEPSystem : Element
    {
        public MEPSystem()
        {
            ConnectorManager = new ConnectorManager(this);
        }

        public ElementSet Elements { get; } = new ElementSet();
        public ConnectorManager ConnectorManager { get; }
    }
}
