// Stand-in for Revit's Autodesk.Revit.UI.ButtonData: text and images of a button (images held as plain objects, so the stand-in loads without WPF).
namespace Autodesk.Revit.UI
{
    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name)
        {
            Text = text;
        }

        public string Text { get; set; }
        public object Image { get; set; }
        public object LargeImage { get; set; }
    }
}
