// Stand-in for Revit's Autodesk.Revit.UI.UIControlledApplication: what an add-in gets at startup; keeps the panels it makes.
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public class UIControlledApplication
    {
        public ControlledApplication ControlledApplication { get; } = new ControlledApplication();
        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();

        public RibbonPanel CreateRibbonPanel(string panelName)
        {
            var panel = new RibbonPanel(panelName);
            Panels.Add(panel);
            return panel;
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName) => CreateRibbonPanel(panelName);

        public void CreateRibbonTab(string tabName)
        {
        }
    }
}
