// Stand-in for Revit's Autodesk.Revit.DB.View: a view of the model.
namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        public ViewType ViewType { get; set; }
        public int Scale { get; set; } = 100;
        public bool IsTemplate { get; set; }
        public Level GenLevel { get; set; }
        public string Title => Name;
    }
}
