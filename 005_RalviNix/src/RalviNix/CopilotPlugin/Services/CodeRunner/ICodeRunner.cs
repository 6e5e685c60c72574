/*
 * Defines output levels with fixed values 0 to 2, and a disposable runner that executes requests
 * asynchronously, can be cancelled and exposes logs as a string.
 */
using System;
using System.Threading.Tasks;

namespace RalviNix.CopilotPlugin.Services.CodeRunner;

public enum CodeRunnerOutputLevel
{
    Info = 0,
    Warning = 1,
    Error = 2
}

public interface ICodeRunner : IDisposable
{
    Task<CodeRunnerResult> Execute(CodeRunnerExecutionRequest request);

    void Cancel();

    string Logs { get; }
}
