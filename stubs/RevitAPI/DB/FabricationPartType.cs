// Stand-in for Revit's Autodesk.Revit.DB.FabricationPartType: a fabrication part type.
namespace Autodesk.Revit.DB
{
    public class FabricationPartType : ElementType
    {
        public static ElementId Lookup(Document document, FabricationServiceButton button, int condition)
        {
            return document.Elements.OfType<FabricationPartType>().FirstOrDefault(t => t.Button == button && t.Condition == condition)?.Id ?? ElementId.InvalidElementId;
        }
        public FabricationServiceButton Button { get; set; }
        public int Condition { get; set; }
    }
}
