using System;
using System.Threading.Tasks;

namespace RalviNix.CopilotPlugin.Services.CodeRunner;

/// <summary>
/// What ICodeRunner.Execute runs. A null ContextId is an ephemeral run whose state is not kept;
/// a UIRefreshRate of zero or less (ms) never refreshes the UI during the run.
/// </summary>
public class CodeRunnerExecutionRequest
{
    public string? Code { get; set; }

    public string? ContextId { get; set; }

    public bool LaunchDebugger { get; set; }

    public int BreakpointLineNumber { get; set; }

    public int UIRefreshRate { get; set; }

    public Func<Task>? OnRevitReady { get; set; }

    public Func<TimeSpan, Task>? OnWaitingForRevit { get; set; }
}
