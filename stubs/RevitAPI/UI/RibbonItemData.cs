// Stand-in for Revit's Autodesk.Revit.UI.RibbonItemData: what a ribbon item is made from.
namespace Autodesk.Revit.UI
{
    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }

        internal abstract RibbonItem CreateItem();
    }
}
