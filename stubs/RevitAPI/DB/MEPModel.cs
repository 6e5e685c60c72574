// Stand-in for Revit's Autodesk.Revit.DB.MEPModel: the MEP part of a family instance.
namespace Autodesk.Revit.DB
{
    public class MEPModel
    {
        public MEPModel(Element owner)
        {
            ConnectorManager = new ConnectorManager(owner);
        }

        public ConnectorManager ConnectorManager { get; set; }
        public PartType PartType { get; set; } = PartType.Undefined;
    }
}
