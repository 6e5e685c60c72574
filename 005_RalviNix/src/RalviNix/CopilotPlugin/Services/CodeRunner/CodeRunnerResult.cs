using System.Collections.Generic;

using RalviNix.CopilotPlugin.Common.Services.CodeRunner;

namespace RalviNix.CopilotPlugin.Services.CodeRunner;

/// <summary>
/// What ICodeRunner.Execute returns: the run's log, its return value as text, the types of the
/// variables it left (null when none) and the document changes it made.
/// </summary>
public class CodeRunnerResult
{
    public CodeRunnerResult(
        string logs,
        string? returnValue,
        IDictionary<string, CodeRunnerResultVariableInfo>? variables,
        IEnumerable<ICodeRunnerDocumentChangeItem>? documentChanges,
        bool contextReused)
    {
        Logs = logs;
        ReturnValue = returnValue;
        Variables = variables;
        DocumentChanges = documentChanges;
        ContextReused = contextReused;
    }

    public string Logs { get; }

    public string? ReturnValue { get; }

    public IDictionary<string, CodeRunnerResultVariableInfo>? Variables { get; }

    public IEnumerable<ICodeRunnerDocumentChangeItem>? DocumentChanges { get; }

    public bool ContextReused { get; }
}
