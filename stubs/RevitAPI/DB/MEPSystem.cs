// Stand-in for Revit's Autodesk.Revit.DB.MEPSystem: an MEP system.
namespace Autodesk.Revit.DB
{
    public class MEPSystem : Element
    {
        public ElementSet Elements { get; } = new ElementSet();

        public ConnectorManager ConnectorManager { get; } = new ConnectorManager();
    }
}
