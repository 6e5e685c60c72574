// Stand-in for Revit's Autodesk.Revit.DB.MEPModel: the MEP part of a family instance.
namespace Autodesk.Revit.DB
{
    public class MEPModel
    {
        public ConnectorManager ConnectorManager { get; set; } = new ConnectorManager();
    }
}
