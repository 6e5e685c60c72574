// Stand-in for Revit's Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs: a dialog the host is about to show.
namespace Autodesk.Revit.UI.Events
{
    public class DialogBoxShowingEventArgs : EventArgs
    {
        public DialogBoxShowingEventArgs(string dialogId)
        {
            DialogId = dialogId;
        }

        public string DialogId { get; }
        public int Result { get; private set; }
        public bool OverrideResult(int resultCode)
        {
            Result = resultCode;
            return true;
        }
    }
}
