/*
 * Defines the global context that user-run code works against: application and document objects, a
 * StringBuilder log, named context variables, cancellation and UI-yield calls, progress reporting
 * and leveled output. Every member carries a CodeEditorExtender attribute whose summary and
 * remarks text describe it to the code editor, and members marked IgnoredHelp = true are set apart
 * from the rest. Both type parameters are covariant and limited to reference types, so a context
 * built with concrete types can be used where base types are expected.
 */
using System.Text;
using System.Threading.Tasks;

namespace RalviNix.CopilotPlugin.Common.Services.CodeRunner;
public interface ICodeRunnerGlobalContext<out TApplication, out TDocument>
    where TApplication : class
    where TDocument : class
{
    /// <summary>
    /// UIApp and UIDoc are typed by the generic parameters, so this interface names no Revit type
    /// itself, even though the help text speaks of Revit.
    /// </summary>
    [CodeEditorExtender(
            DocumentSummary = "Gets the current Revit application instance.",
            DocumentRemarks = "This property provides access to the *UIApplication* object, which represents the active Revit application and allows interaction with its user interface and other application-level functionalities."
        )]
    TApplication UIApp { get; }

    [CodeEditorExtender(
            DocumentSummary = "Get the current Revit document.",
            DocumentRemarks = "This property retrieves the active Revit document associated with the current *UIApplication* instance."
        )]
    TDocument UIDoc { get; }

    /// <summary>
    /// The logger is a plain StringBuilder, so appended text carries no level; the Output methods
    /// are the leveled route.
    /// </summary>
    [CodeEditorExtender(
        DocumentSummary = "Gets a logger instance for gathering information or debugging purposes.",
        DocumentRemarks = "This logger is a StringBuilder that allows developers to append messages and track the execution flow or any relevant details during runtime."
    )]
    StringBuilder Logger { get; }

    /// <summary>
    /// Hidden from help via IgnoredHelp = true, together with GetContextVariableValue, ClearContext
    /// and Help.
    /// </summary>
    [CodeEditorExtender(IgnoredHelp = true,
        DocumentSummary = "Resolves and retrieves all variable names defined in the current running context.")]
    string[] ContextVariableNames { get; }

    /// <summary>
    /// Returns void, so it gives the caller no result; any reaction to a cancel request has to come
    /// from an exception or another side effect.
    /// </summary>
    [CodeEditorExtender(DocumentSummary = "Checks if the user has requested to cancel the running code.")]
    void CheckCancellationRequested();

    [CodeEditorExtender(
        DocumentSummary = "Keeps the Revit UI responsive during a long-running operation by briefly yielding to the UI thread.",
        DocumentRemarks = "Call periodically during long work — e.g. once per outer-loop iteration or per batch — " +
            "but NOT inside tight inner loops: each call yields to the Revit UI thread to process pending repaints and input, " +
            "so it is comparatively expensive. Cancellation is handled separately by CheckCancellationRequested()."
    )]
    void KeepUIResponsive();

    /// <summary>
    /// Three synchronous progress overloads: state only, steps only, or both; steps and total are
    /// doubles, so fractional progress such as 2.5 of 10 can be reported.
    /// </summary>
    [CodeEditorExtender(
        DocumentSummary = "Report progress using only a state message."
    )]
    void ProgressUpdateWithState(string state);

    [CodeEditorExtender(
        DocumentSummary = "Report progress using numeric step count (current and total)."
    )]
    void ProgressUpdateWithSteps(double steps, double total);

    [CodeEditorExtender(
        DocumentSummary = "Report both state message and numeric progress together."
    )]
    void ProgressUpdate(string state, double steps, double total);

    /// <summary>
    /// Task-returning counterparts of the three progress methods above, with the same parameter
    /// sets.
    /// </summary>
    [CodeEditorExtender(
        DocumentSummary = "Asynchronously report progress using only a state message."
    )]
    Task ProgressUpdateWithStateAsync(string state);

    [CodeEditorExtender(
        DocumentSummary = "Asynchronously report progress using numeric step count (current and total)."
    )]
    Task ProgressUpdateWithStepsAsync(double steps, double total);

    [CodeEditorExtender(
        DocumentSummary = "Asynchronously report both state message and numeric progress together."
    )]
    Task ProgressUpdateAsync(string state, double steps, double total);

    /// <summary>
    /// Returns object, so callers must cast the value to its real type.
    /// </summary>
    [CodeEditorExtender(IgnoredHelp = true)]
    object GetContextVariableValue(string name);

    [CodeEditorExtender(IgnoredHelp = true)]
    void ClearContext();

    /// <summary>
    /// Unlike appends to Logger, the three Output methods return Task, so callers can await them.
    /// </summary>
    [CodeEditorExtender(
        DocumentSummary = "Writes an informational message to the debug output stream.",
        DocumentRemarks = "This method is intended for diagnostic or debugging purposes, similar to Console.Write(). "
            + "The message will be handled by any registered output handlers and routed to listeners for runtime inspection."
    )]
    Task OutputAsync(string info);

    [CodeEditorExtender(
        DocumentSummary = "Writes a warning message to the debug output stream.",
        DocumentRemarks = "This method is intended for diagnostic or debugging purposes, indicating non-critical issues that may require developer attention. "
            + "The message will be routed to output handlers with 'Warning' level."
    )]
    Task OutputWarningAsync(string warning);

    [CodeEditorExtender(
        DocumentSummary = "Writes an error message to the debug output stream.",
        DocumentRemarks = "This method is intended for diagnostic or debugging purposes, indicating failures or critical issues during execution. "
            + "The message will be routed to output handlers with 'Error' level."
    )]
    Task OutputErrorAsync(string error);

    /// <summary>
    /// withDocumentation is optional and defaults to false.
    /// </summary>
    [CodeEditorExtender(IgnoredHelp = true)]
    void Help(bool withDocumentation = false);
}
