// Stand-in for Revit's Autodesk.Revit.UI.RibbonItem: an item on a panel.
namespace Autodesk.Revit.UI
{
    public abstract class RibbonItem
    {
        protected RibbonItem(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public ContextualHelp ContextualHelp { get; private set; }

        public void SetContextualHelp(ContextualHelp contextualHelp) => ContextualHelp = contextualHelp;
    }
}
