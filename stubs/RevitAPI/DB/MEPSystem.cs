// Stand-in for Revit's Autodesk.Revit.DB.MEPSystem: a system with its connectors.
namespace Autodesk.Revit.DB
{
    public class MEPSystem : Element
    {
        public MEPSystem()
        {
            ConnectorManager = new ConnectorManager(this);
        }

        public ConnectorManager ConnectorManager { get; }
    }
}
