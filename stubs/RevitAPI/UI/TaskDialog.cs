// Stand-in for Revit's Autodesk.Revit.UI.TaskDialog: writes its text to the console, records it and returns the default.
namespace Autodesk.Revit.UI
{
    public class TaskDialog
    {
        /// <summary>Every text shown, in order (the host prints them).</summary>
        public static List<string> Shown { get; } = new List<string>();

        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            var text = title + ": " + mainInstruction;
            Shown.Add(text);
            Console.WriteLine("[TaskDialog] " + text);
            return TaskDialogResult.Close;
        }
    }
}
