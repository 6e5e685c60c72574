// Stand-in for Revit's Autodesk.Revit.DB.FabricationPartType: a fabrication part type.
namespace Autodesk.Revit.DB
{
    public class FabricationPartType : ElementType
    {
        public static ElementId Lookup(Document document, FabricationService service, int paletteIndex, int buttonIndex, int conditionIndex)
        {
            return document.Elements.OfType<FabricationPartType>().FirstOrDefault(t => t.Service == service && t.ButtonIndex == buttonIndex)?.Id ?? ElementId.InvalidElementId;
        }
        public FabricationService Service { get; set; }
        public int ButtonIndex { get; set; }
    }
}
