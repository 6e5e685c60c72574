// Stand-in for Revit's Autodesk.Revit.UI.TaskDialog: writes its text to the console, records it and returns the default answer.
namespace Autodesk.Revit.UI
{
    public class TaskDialog
    {
        /// <summary>What the dialogs showed, in order (for the host to print).</summary>
        public static List<string> Shown { get; } = new List<string>();
        public static TaskDialogResult Show(string title, string mainInstruction) => Show(title, mainInstruction, TaskDialogCommonButtons.Close);
        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons) => Show(title, mainInstruction, buttons, TaskDialogResult.None);
        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons, TaskDialogResult defaultButton)
        {
            Shown.Add($"{title}: {mainInstruction}");
            Console.WriteLine($"[TaskDialog] {title}: {mainInstruction}");
            if (defaultButton != TaskDialogResult.None)
                return defaultButton;
            if (buttons.HasFlag(TaskDialogCommonButtons.Ok))
                return TaskDialogResult.Ok;
            if (buttons.HasFlag(TaskDialogCommonButtons.Yes))
                return TaskDialogResult.Yes;
            return TaskDialogResult.Close;
        }
    }
}
