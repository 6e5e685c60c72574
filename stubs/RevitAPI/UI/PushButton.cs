// Stand-in for Revit's Autodesk.Revit.UI.PushButton: a button on a panel, bound to a command class.
namespace Autodesk.Revit.UI
{
    public class PushButton : RibbonItem
    {
        internal PushButton(PushButtonData data) : base(data.Name)
        {
            ItemText = data.Text;
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
            AvailabilityClassName = data.AvailabilityClassName;
            Image = data.Image;
            LargeImage = data.LargeImage;
            ToolTip = data.ToolTip;
            LongDescription = data.LongDescription;
        }

        public string ItemText { get; set; }
        public string AssemblyName { get; }
        public string ClassName { get; }
        public string AvailabilityClassName { get; set; }
        public object Image { get; set; }
        public object LargeImage { get; set; }
    }
}
