// Stand-in for Revit's Autodesk.Revit.DB.ViewDrafting: a drafting view, created into the document.
namespace Autodesk.Revit.DB
{
    public class ViewDrafting : View
    {
        public ViewDrafting()
        {
            ViewType = ViewType.DraftingView;
        }

        public static ViewDrafting Create(Document document, ElementId viewFamilyTypeId) =>
            document.Add(new ViewDrafting { TypeId = viewFamilyTypeId, Name = "Drafting View " + (document.Elements.OfType<ViewDrafting>().Count() + 1) });
    }
}
